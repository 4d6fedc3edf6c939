/*
 * Holds global game state through the static control instance that Awake sets. Health and bazooka
 * ammo are clamped static properties that raise HealthHasChanged and AmmoHasChanged to refresh the
 * UI. Health reaching zero leads to the lose menu. Each frame it updates the coin text and decides
 * whether the touch joystick reads input. It also handles pause, scene exit after a fade, and
 * saving score.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class Control : MonoBehaviour {

    public AudioClip Butt;
    public AudioClip Toot;
    bool Quit;

    public ScreenFader screenFader;

    public static float x1 = 0;
	public static float y1 = 0;
    public float x11 = 0;
    public float y11 = 0;
    bool in1 = false;


    public GameObject LevelUp;
    public Text LevelUpText;
    public Text coinsText;

    public GameObject bazookaButton;
    public GameObject bazooka;
    public Text ammoText;
    public GameObject projectile;

    public GameObject tutorial;


    public static bool Pause = false;
    public static bool Jump = false;

    public static int score = 0;
    static bool block = true;
	public GameObject LoseMenu;
	public GameObject LoseMenu2;

    [Header("Sounds")]
    public string soundOnHit;
    public string soundOnAttack;
    public string soundOnJump;
	public float dalayedGameOver;
    /// <summary>
    /// Read once when the type is initialized; the Health setter uses PlayerData.maxHealth
    /// directly.
    /// </summary>
    public static int MAX_HEALTH = PlayerData.maxHealth;
    static int health = 100;

    [SerializeField] private Indicator healthIndicator;
    [SerializeField] private Indicator satietyIndicator;
    [SerializeField] private Indicator energyIndicator;

    public static int Health
    {
        get
        {
            return health;
        }
        set
        {
            // With max 100 and health 30, AddHP(-50) sets 0 and calls GameOver. Any value above
            // max is cut to max. Needs control to be set, so this only works after Awake.
            if (value > PlayerData.maxHealth)
            {
                health = PlayerData.maxHealth;
            }
            else if (value > 0)
            {
                health = value;
            }
            else 
            {
                health = 0;
                control.GameOver();
                
            }

            if (control.HealthHasChanged != null)
                control.HealthHasChanged();
        }
    }

    

    public static void AddHP(int hp)
    {
        Health += hp;

        if(hp < 0)
        {
            AudioM.PlaySound(control.soundOnHit);
        }
    }


    public static Control control;
    public Char_TP char_TP;
    public System.Action HealthHasChanged; 
	
    /// <summary>
    /// BazookaAmmo is clamped to 0 through this value, and the UI shows it as "n/5".
    /// </summary>
    public const int MAX_BAZOOKA_AMMO = 5;
    static int bazookaAmmo;

    public static int BazookaAmmo
    {
        get
        {
            return bazookaAmmo;
        }
        set
        {
            if (value > MAX_BAZOOKA_AMMO)
            {
                bazookaAmmo = MAX_BAZOOKA_AMMO;
            }
            else if (value > 0)
            {
                bazookaAmmo = value;
            }
            else
            {
                bazookaAmmo = 0;
            }

            if (control.AmmoHasChanged != null)
                control.AmmoHasChanged();
        }
    }

    public static void AddAmmo(int s)
    {
        BazookaAmmo += s;
    }

    public System.Action AmmoHasChanged; 

    private float timer;
    public bool jumpNow;
    public bool showJoyst = true;
	
	private void LoseMessage()
	{
        SetPause(true);
		AudioM.PlaySound("game_over");
		LoseMenu.SetActive(true);
		// Reset to zero so a later GameOver can show the lose menu again.
		dalayedGameOver = 0;
	}
	
	
	
	private IEnumerator DelayedAd()
	{
		float timeElapsed = 0;
		// Uses unscaled time so the wait still ends while Time.timeScale is 0 during pause.
		while (timeElapsed < 2f)
		{
			timeElapsed += Time.unscaledDeltaTime;
			yield return null;
		}
		
		Debug.Log("Ad");
	}
	
	
	
	public void GameOver()
	{
		// A nonzero dalayedGameOver makes GameOver do nothing.
		if (dalayedGameOver == 0)
		{
			LoseMessage();
		}
		else
		{
		}
	}
	
	
	public void GameOverTime()
	{
		SetPause(true);
		AudioM.PlaySound("game_over");
		LoseMenu2.SetActive(true);
		dalayedGameOver = 0;
	}

   
    public void Awake()
    {
        control = this;

        score = PlayerData.scores;
		
		// Sets the field directly, so no change event fires; the indicator is therefore filled by
		// hand on the next line.
		health = PlayerData.maxHealth; 
		
		control.healthIndicator.Value = (float)health/PlayerData.maxHealth;
		control.HealthHasChanged += ChangeHealthIndicator;

        control.AmmoHasChanged += ChangeAmmoText;

        // Assigned after subscribing so ChangeAmmoText runs now, hiding the bazooka and showing
        // "0/5".
        BazookaAmmo = 0;

        CheckTutorialCompletion();
    }


    private void ChangeAmmoText()
    {
        if (BazookaAmmo <= 0)
        {
            bazookaButton.SetActive(false);
            bazooka.SetActive(false);
        }
        else
        {
            bazookaButton.SetActive(true);
            bazooka.SetActive(true);
        }

        ammoText.text = BazookaAmmo + "/" + MAX_BAZOOKA_AMMO;
    }

    private void CheckTutorialCompletion()
    {
        // A missing "Help" key reads as 0, so the tutorial shows on first run only and is then
        // marked done.
        int i = PlayerPrefs.GetInt("Help");

        if (i == 0)
        {
            tutorial.SetActive(true);
            PlayerPrefs.SetInt("Help", 1);
        }
    }

    private void ChangeHealthIndicator()
    {
        control.healthIndicator.Value = (float)health / PlayerData.maxHealth;
    }
	
    // Use this for initialization
    void Start () {
        Pause = false;
        Jump = false;
        Quit = false;
    }
	
	
    void LateUpdate()
    {
		// While in1 is false, the static x1 and y1 are zeroed after every frame's updates.
		if (!in1)
		{
			x1 = 0;
			y1 = 0;
		}

    }

    // Update is called once per frame
    void Update () {
        coinsText.text = score.ToString();

        

        if (!Pause)
        {
            // Reset every unpaused frame. Any ongoing touch on the right half of the screen hides
            // the joystick for that frame. While paused, the last value is kept.
            showJoyst = true;
            in1 = false;

            foreach (Touch touch in Input.touches)
            {
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    if (touch.position.x > Screen.width / 2)
                    {
                        showJoyst = false;
                    }
                }


            }

        }
        else
        {
        }



        // Quit is cleared before loading so the scene loads only once after the fade reaches
        // InEnd.
        if (screenFader.fadeState == ScreenFader.FadeState.InEnd && Quit)
        {
			Debug.Log("1234324545");
            Quit = false;
           
			SceneManager.LoadScene("suburbScene");
		   
        }


        if (showJoyst)
        {
            JoystickTest.joy.UpdateC();
        }

    }

    public void PlayerJump()
    {
        if (!jumpNow)
        {
            showJoyst = false;
            // Sets the static request that Char_TP reads and clears on its next Update.
            Jump = true;
        }
    }

    public void FireBazooka()
    {
        if (BazookaAmmo > 0)
        {
            GameObject shot = Instantiate(projectile, bazooka.transform.position, bazooka.transform.rotation);
            // The projectile leaves at 40 units per second along the bazooka's forward axis. The
            // ammo decrement then fires AmmoHasChanged.
            shot.GetComponent<Rigidbody>().velocity = bazooka.transform.forward * 40;
            BazookaAmmo--;
            MainConroller.Instance.taskController.IncrementItem(ItemType.BazookaFire);
        }
    }

    public void SetPause(bool pause)
    {
        if (pause)
        {
            showJoyst = false;
            JoystickTest.Off();
            Pause = true;
            screenFader.fadeState = ScreenFader.FadeState.Pause;
            // Time scale 0 halts FixedUpdate and scaled time, and the static Pause flag stops
            // scripts such as CarDriver1.
            Time.timeScale = 0;
            char_TP.audioSource.volume = 0;
        }
        else
        {
            showJoyst = false;
            JoystickTest.On();
            Pause = false;
            Time.timeScale = 1;
            screenFader.fadeState = ScreenFader.FadeState.Out;
            char_TP.audioSource.volume = 1;
        }
    }

    #region AddScore

    public static void AddScore(int amount)
    {

        score += amount;

        control.coinsText.text = score.ToString();

        // Saved on every call. In mission level 0, player level goes from 0 to 1 once and is saved
        // again.
        PlayerData.instance.SaveData();

        if (PlayerData.missionLevel == 0)
        {
            if (PlayerData.playerLevel == 0)
            {
                PlayerData.playerLevel++;
                PlayerData.instance.SaveData();
            }

        }

    }

    public void AddScores(int score)
    {
        AddScore(score);

    }

    #endregion
}
