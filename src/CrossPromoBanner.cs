/*
 * Shows a banner that promotes another app. It downloads a text list from a server, parses it into
 * CrossGame entries, can drop the running app from the list, picks one entry at random, loads its
 * image into the UI Image and enables the parent Canvas. Clicking the banner opens that app's
 * store page and hides the Canvas again. The static flag in CrossPromoData lets only one onceShow
 * banner appear per run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoBanner : MonoBehaviour
{
    public bool showOnStart;    
    public bool onceShow;
    public float delay;
    public bool removeThisApp;
    public string bannerServerURL;
    protected string bannerAppURL;
    public Image uiBannerImg;

    public List<CrossGame> tempBase = new List<CrossGame>();

    public struct CrossGame
    {
        public string img;
        public string bundle;
        public string iosId;

        public CrossGame(string _img, string _bundle, string _iosId = "")
        {
            img = _img;
            bundle = _bundle;
            iosId = _iosId;
        }

        public string GetUrl()
        {
            return string.Format("market://details?id={0}", bundle);
        }
    }

    protected Canvas CanvasBanner
    {
        get
        {
            return transform.GetComponentInParent<Canvas>();
        }
    }

    void Start()
    {
        bool avail = true;
        // The first onceShow banner to start claims the static flag, so later onceShow banners
        // stay hidden. With showOnStart off, delay becomes -1, so a later Show waits only the 0.15
        // s fallback.
        if (CrossPromoData.isCrossShowed && onceShow)
        {
            avail = false;
        }
        else if (onceShow)
        {
            CrossPromoData.isCrossShowed = true;
        }
        if (showOnStart && avail)
        {
            Show();
        }
        else
        {
            delay = -1f;
        }
    }

    public void Show()
    {
        StartCoroutine("ShowBanner");
    }

    IEnumerator ShowBanner()
    {
        string platform = "Default";

        platform = "android";

        yield return new WaitForSeconds(delay > 0 ? delay : 0.15f);

        string url = string.Empty;
        // bannerServerURL is a format string: {0} gets the second dot-separated segment of the app
        // identifier and {1} the platform, so for an identifier a.b.c the request uses b.
        url += string.Format(bannerServerURL, GetCompanyName(), platform);
        
        WWW wwwText = new WWW(url);
        yield return wwwText;
        string list = wwwText.text;
        wwwText.Dispose();
        if (list == string.Empty)
            yield break;
        else
        {
            Init(list);
            if (tempBase.Count == 0)
                yield break;

            int selectId = Random.Range(0, tempBase.Count);
            WWW www = new WWW(tempBase[selectId].img);
            yield return www;

            // LoadImageIntoTexture resizes this 1x1 texture to the downloaded image, so the sprite
            // rect below uses the image's real size.
            Texture2D texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
            www.LoadImageIntoTexture(texture);
            www.Dispose();

            uiBannerImg.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            CanvasBanner.enabled = true;

            bannerAppURL = tempBase[selectId].GetUrl();
        }
    }

    public void BtnBanner()
    {
        Debug.Log("OPEN " + bannerAppURL);
        Application.OpenURL(bannerAppURL);
        CanvasBanner.enabled = false;
    }
    
    private void Init(string _txtFile)
    {
        tempBase = new List<CrossGame>();
        
        // Splitting on \r and \n separately turns each \r\n into an empty entry, which the check
        // below skips. Each non-empty line needs at least two fields separated by ';' or ','.
        string[] lines = _txtFile.Split(new string[] { "\r", "\n" }, System.StringSplitOptions.None);
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i] != string.Empty)
            {
                string[] fields = lines[i].Split(new char[] { ';', ',' });
                tempBase.Add(new CrossGame(fields[0], fields[1], fields.Length > 2 ? fields[2] : string.Empty));
            }
        }

        RemoveThis();
    }
    
    private void RemoveThis()
    {
        if (removeThisApp)
        {
            string currBundle = Application.identifier.ToLower();

            for (int i = 0; i < tempBase.Count; i++)
                if (tempBase[i].bundle.Equals(currBundle))
                {
                    tempBase.Remove(tempBase[i]);
                    break;
                }
        }
    }

    public string GetCompanyName()
    {
        return Application.identifier.Split('.')[1];
    }
}

public static class CrossPromoData
{
    public static bool isCrossShowed = false;
}
