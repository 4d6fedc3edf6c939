/*
 * A singleton that survives scene loads and opens store pages: the running app's details page, or
 * a search for its publisher's apps.
 */
using UnityEngine;

public class URLsManager : MonoBehaviour
{
    public static URLsManager instance;
    private string bundle;
    private string companyName;  

    void Awake()
    {        
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        bundle = Application.identifier;       
    }

    private void SetCompanyName()
    {
        // Maps the first 15 characters of the identifier to a publisher name written with '+' for
        // spaces. The identifier must be at least 15 characters long, and an unknown prefix leaves
        // companyName unchanged.
        switch (bundle.Substring(0, 15))
        {
            case "com.studioalpha":
                companyName = "Studio+Alpha";
                break;
            case "com.studiobravo":
                companyName = "Studio+Bravo";
                break;
            case "com.studiogamma":
                companyName = "Studio+Gamma";
                break;
            case "com.studiodelta":
                companyName = "Studio+Delta";
                break;
            case "com.studiokappa":
                companyName = "Studio+Kappa";
                break;
        }
    }

    public void OpenGameURL()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(bundle);
        }
        Application.OpenURL("market://details?id=" + bundle);
    }

    public void OpenFreeGamesURL()
    {
        SetCompanyName();
        if (Debug.isDebugBuild)
        {
            Debug.Log(companyName);
        }
        Application.OpenURL("market://search?q=pub:" + companyName);
        
    }
}
