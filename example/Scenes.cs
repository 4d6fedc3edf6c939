// The game's scenes, built in code as the scene files would hold them: "menu" and "suburbScene".
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VALRABEX.Utilites;
using static Example.Kit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Settings, not fixed values: the bundle identifier, the cross-promo server URL and the build kind.</summary>
        public static string AppId { get { return Setting("GAME_APP_ID", "com.studioalpha.monstercity"); } }
        public static string CrossPromoUrl { get { return Setting("GAME_CROSS_PROMO_URL", ""); } }

        /// <summary>
        /// Returns the environment variable when it is set and non-empty, otherwise the fallback,
        /// so a variable set to an empty string cannot override the fallback.
        /// </summary>
        static string Setting(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        /// <summary>
        /// Must run before the first LoadScene: it sets the identifier and debug flag, then maps
        /// each scene name to the method that builds that scene's objects.
        /// </summary>
        public static void Register()
        {
            Application.identifier = AppId;
            // Only the exact value "0" turns debug off; an unset variable falls back to "1" and
            // gives a debug build.
            Debug.isDebugBuild = Setting("GAME_DEBUG_BUILD", "1") != "0";
            SceneManager.Register("menu", Menu);
            SceneManager.Register("suburbScene", Suburb);
            SceneManager.Register("oldTown", OldTown);
        }

        static void Menu()
        {
            Add<PlayerData>(Obj("PlayerData"));
            Add<ON>(Obj("ON"));
            Add<URLsManager>(Obj("URLsManager"));
            Add<EventSystem>(Obj("EventSystem"));
            Add<GMHZ_Init>(Obj("GMHZ_Init"));
            AdManager();

            // A canvas with no parent, holding the menu's buttons; each button calls a
            // MenuController method when tapped.
            Transform canvas = Add<Canvas>(Ui("Canvas", null)).transform;
            MenuController menu = Add<MenuController>(Obj("MenuController"));
            menu.lvl_opened = Blank();
            menu.lvl_completed = Blank();
            Btn("Free", canvas, menu.SetGameRegimeFree);
            Btn("Missions", canvas, menu.SetGameRegimeMissions);
            Btn("Suburb", canvas, () => menu.OnSceneChonsen("suburbScene"));
            Btn("RateUs", canvas, menu.RateUsURL);
            Btn("MoreGames", canvas, menu.LoadFreeGamesURL);

            GameObject levels = Ui("Levels", canvas);
            menu.levelsContainer = levels;
            menu.lvl_buttons = new Button[30];
            menu.levelLockImages = new Image[30];
            menu.lvlText = new GameObject[30];
            for (int i = 0; i < 30; i++)
            {
                // Copied on each pass so each lambda keeps its own number: a lambda capturing i
                // would see the loop's final value 30 and load level 31.
                int level = i + 1;
                Button b = Btn("Level" + level, levels.transform, () => menu.LoadLevel(level));
                // Level buttons start non-interactable, so Kit.Tap refuses them until something
                // enables them; array index i holds level i+1, e.g. Level1 at index 0.
                b.interactable = false;
                menu.lvl_buttons[i] = b;
                menu.levelLockImages[i] = Img("Lock", b.transform);
                menu.lvlText[i] = Label("Text", b.transform, level.ToString()).gameObject;
                menu.lvlText[i].SetActive(false);
            }
            // Inactive after building, so GameObject.Find, and with it FindButton and Tap, cannot
            // reach any LevelN button until Levels is activated.
            levels.SetActive(false);
            menu.loadingScreen = Ui("LoadingScreen", canvas, false);

            // The canvas starts disabled, and Tap returns false for buttons under a disabled
            // canvas, so the banner cannot be tapped while it stays off.
            Transform bannerCanvas = Add<Canvas>(Ui("BannerCanvas", null), c => c.enabled = false).transform;
            CrossPromoBanner banner = Add<CrossPromoBanner>(Ui("CrossPromoBanner", bannerCanvas), b =>
            {
                b.showOnStart = true;
                b.onceShow = true;
                b.removeThisApp = true;
                b.bannerServerURL = CrossPromoUrl;
            });
            // The Image and Button sit on the banner's own object, so clicking the banner image
            // calls BtnBanner.
            banner.uiBannerImg = Add<Image>(banner.gameObject);
            Add<Button>(banner.gameObject).onClick.AddListener(banner.BtnBanner);

            Add<GMSocialButtons>(Obj("GMSocialButtons"), s =>
            {
                s.facebookButton = Btn("Facebook", canvas, null);
                s.vkButton = Btn("Vk", canvas, null);
                s.privacyButton = Btn("Privacy", canvas, null);
            });
        }

        /// <summary>The ad manager with its fake-ad canvas (AdCanvas, FakeMessageText, CloseButton).</summary>
        static void AdManager()
        {
            // The ad canvas is a child of the GMHZ_Show object, so its label and close button are
            // found under that object.
            GameObject ads = Obj("GMHZ_Show");
            GameObject adCanvas = Ui("AdCanvas", ads.transform);
            Add<Canvas>(adCanvas);
            Label("FakeMessageText", adCanvas.transform);
            Btn("CloseButton", adCanvas.transform, null);
            Add<GMHZ_Show>(ads, s =>
            {
                s.show_on_first_run = true;
                s.show_on_timer = true;
                s.timer = 240f;
            });
        }
    }
}
