/*
 * Keeps one ad manager alive across scenes. It shows interstitials on start, on a countdown or on
 * request, and rewarded videos on request, and it passes their outcomes on through static events.
 * SDK display callbacks pause the game while an interstitial is up and restore the previous pause
 * state afterwards. Debug builds skip the SDK and show a child canvas with a message instead;
 * closing that canvas raises InterstitialCompleted, just as a real ad ending does.
 */
using UnityEngine;
using Heyzap;
using System;
using VALRABEX.Utilites;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// On scene which want to show ad
/// </summary>
public class GMHZ_Show : MonoBehaviour
{
    public bool show_on_first_run;

    public bool show_on_timer;
    public float timer = 240f;
    float timer_val;

    #region IMRESOURCES

    public static GMHZ_Show Instance;

    static bool first_time_shown = false;


    #endregion

    #region Incentivized
    public static event Action IncentivizedComplited;
    public static event Action IncentivizedIncomplited;
    public static event Action InterstitialCompleted;

    public static bool IncentivizedAvailable
    {
        get
        {
            return HZIncentivizedAd.IsAvailable();
        }
    }
    #endregion

    void Awake()
    {
        // Only the first instance survives scene loads; a later copy is destroyed and returns
        // before registering listeners, so the callbacks are set up only once.
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }


        InitializeInterstitial();
        InitializeIncentivized();
        timer_val = timer;

        // Makes sense to cache the current event system that is in the scene
        EventSystem e = EventSystem.current;
        if (e == null)
        {
            Debug.LogError("It seems that the scene doesn't have EventSystem.");
        }

        // Expects a child named AdCanvas with FakeMessageText and CloseButton under it. The
        // CloseFakeAd call below hides the canvas at startup and also raises InterstitialCompleted
        // once.
        adCanvasGO = transform.Find("AdCanvas").gameObject;
        fakeAdevertText = adCanvasGO.transform.Find("FakeMessageText").GetComponent<Text>();
        fakeAdevertButton = adCanvasGO.transform.Find("CloseButton").GetComponent<Button>();
        fakeAdevertButton.onClick.AddListener(CloseFakeAd);
        CloseFakeAd();
    }

    void ShowFakeAd(string message)
    {
        adCanvasGO.SetActive(true);
        fakeAdevertText.text = message;

    }

    void CloseFakeAd()
    {
        adCanvasGO.SetActive(false);
        if (InterstitialCompleted != null)
        {
            InterstitialCompleted();
        }
    }

    static void InitializeIncentivized()
    {
        HZIncentivizedAd.AdDisplayListener listener = (adState, adTag) =>
        {
            // Only the complete and incomplete results reach subscribers; all other states are
            // dropped.
            if (adState.Equals("incentivized_result_complete"))
            {
                if (IncentivizedComplited != null)
                {
                    IncentivizedComplited();
                }
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                if (IncentivizedIncomplited != null)
                {
                    IncentivizedIncomplited();
                }
            }
        };
        HZIncentivizedAd.SetDisplayListener(listener);
    }

    void InitializeInterstitial()
    {
        HZInterstitialAd.AdDisplayListener listener = (adState, adTag) =>
        {
            if (adState.Equals("show"))
            {
                PauseOn();
            }
            if (adState.Equals("hide"))
            {
                PauseOff();
                // Fetches again after each hide so the next interstitial is ready.
                HZInterstitialAd.Fetch();
            }
            if (adState.Equals("click")) { }
            if (adState.Equals("failed")) { }
            if (adState.Equals("available")) { }
            if (adState.Equals("fetch_failed")) { }
            if (adState.Equals("audio_starting")) { }
            if (adState.Equals("audio_finished")) { }
        };
        HZInterstitialAd.SetDisplayListener(listener);
    }

    void OnEnable()
    {
        // check if banner need to be shown
        if (show_on_first_run && !first_time_shown && Instance == this)
        {
            first_time_shown = true;
            ShowNow();
        }

        // Fetch Ads
        HZInterstitialAd.Fetch();
        HZIncentivizedAd.Fetch();
    }

    private bool isPause;

    private void PauseOn()
    {
        // Records whether the game was already paused, so an ad shown over a paused menu
        // (timeScale 0) leaves the game paused on hide instead of resuming play.
        if (Time.timeScale == 0)
            isPause = true;
        Time.timeScale = 0;
        AudioListener.volume = 0;
    }

    private void PauseOff()
    {
        Time.timeScale = 1;
        if (isPause)
        {
            Time.timeScale = 0;
            isPause = false;
        }

        AudioListener.volume = 1;

        if(InterstitialCompleted != null)
        {
            InterstitialCompleted();
        }
    }

    void Update()
    {
        if (!show_on_timer) return;

        // Time.deltaTime is scaled, so the countdown stops while timeScale is 0, including while
        // an interstitial is showing.
        timer_val -= Time.deltaTime;
        
        if (timer_val <= 0)
        {
            ShowNow();
        }
    }

    /// <summary>
    /// Manual show
    /// </summary>
    public void ShowNow()
    {
        // The countdown restarts whether or not an ad is available, so with a timer of 240 a
        // missed ad waits another 240 seconds.
        if (show_on_timer)
        {
            timer_val = timer;
        }
        if (Debug.isDebugBuild)
        {
            ShowFakeAd("Interstitial");
            return;
        }
        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
        }
    }

    /// <summary>
    /// Manual show incentivized
    /// </summary>
    public void ShowIncentivized()
    {
        if (Debug.isDebugBuild)
        {
            ShowFakeAd("Incentivized");
            return;
        }
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
        }
        // Fetches after every request so that another rewarded video is loading for the next call.
        HZIncentivizedAd.Fetch();
    }

    private GameObject adCanvasGO;
    private Button fakeAdevertButton;
    private Text fakeAdevertText;
}
