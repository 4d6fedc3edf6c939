/*
 * Wires the share and privacy-policy buttons once, in Start. Each URL is built from the app
 * identifier and captured in a click listener that opens it with Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;


namespace VALRABEX.Utilites
{
    public class GMSocialButtons : MonoBehaviour
    {
        [HideInInspector]
        public bool active = true;

        const string IOS_URL_CONSTANT_PART = "https://itunes.apple.com/ru/app/id";

        const string ANDROID_URL_CONSTANT_PART = "https://play.google.com/store/apps/details?id=";

        [Tooltip("Ссылка на приложение для iOS")]
        public string ios_identifier;
        [Tooltip("Заголовок приложения")]
        public string title;
        [Tooltip("Описание приложения")]
        public string description;

        [Header("Button refs")]
        public Button facebookButton;
        public Button vkButton;
        public Button privacyButton;

        public static GMSocialButtons instance;

        string bundle;
        string privacyButtonURL;

        void Start()
        {
            bundle = Application.identifier;

            active = true;

            SetUpButton(privacyButton, GetPrivacyURL());
            SetUpButton(facebookButton, GetFacebookURL());
            SetUpButton(vkButton, GetVkURL());

        }

        /// <summary>
        /// The URL is captured at setup, so later changes to title, description or the identifier
        /// do not affect the buttons.
        /// </summary>
        void SetUpButton(Button button, string url)
        {
            button.onClick.AddListener(delegate
            {
                Application.OpenURL(url);
            });
        }

        string GetVkURL()
        {
            string url = "http://vkontakte.ru/share.php?";

            // Both share links point at the store page built from the bundle identifier; title and
            // description are appended only when they are non-empty.
            url += "url=" + ANDROID_URL_CONSTANT_PART + bundle;

            if (!string.IsNullOrEmpty(title))
                url += "&title=" + System.Uri.EscapeDataString(title);

            if (!string.IsNullOrEmpty(description))
                url += "&description=" + System.Uri.EscapeDataString(description);

            return url;

        }

        string GetFacebookURL()
        {
            string url = "http://m.facebook.com/sharer.php?u=";

            // For the identifier com.example.app, this yields the sharer address followed by the
            // store link ending in com.example.app.
            url += ANDROID_URL_CONSTANT_PART + bundle;

            return url;
        }

        string GetPrivacyURL()
        {
            // Chooses the policy page from the first ten characters of the identifier, which must
            // therefore be at least ten characters long; several prefixes share a page.
            switch (bundle.Substring(0, 10))
            {
                case "com.gamema":
                    return "http://publisher-a.example/privacy/";

                case "com.wildan":
                    return "http://publisher-b.example/privacy/";

                case "com.blocky":
                    return "http://publisher-c.example/privacy/";

                case "com.games3":
                    return "http://publisher-d.example/privacy/";

                case "com.jackpo":
                    return "http://publisher-e.example/privacy/";

                case "com.vendra":
                    return "http://publisher-d.example/privacy/";

                case "com.pocket":
                    return "http://publisher-f.example/privacy/";

                case "com.mypock":
                    return "http://publisher-f.example/privacy/";
            }

            // An unmatched prefix logs a warning and yields an empty string.
            Debug.LogWarning("VelneTix.Utilites.GMSocialButtons: Unknown account");
            return string.Empty;
        }



    }
}
