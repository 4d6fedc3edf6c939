/*
 * Scene-level singleton that sets up the level. In Awake it initialises the object pool and the
 * bot controller. It then listens for mission completion to award rewards and unlock levels, and
 * handles pause, restart, menu and level switching. Before loading a scene it clears Control's
 * pause flag, calls Play and saves PlayerData. Other components reach the player, the pool and the
 * task controller through Instance.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

public class MainConroller : MonoBehaviour
{
    public static MainConroller Instance;

    public TaskController taskController;
    public BotController botController;
    public GameObject player;
    public MonoPull pull;


    public WinScreen winMenu;

    public bool pause = false;

    /// <summary>
    /// Instance and the pool are set in Awake, so components that use them in their own Start find
    /// them ready.
    /// </summary>
    void Awake()
    {
        Instance = this;
        pull.Init();
        botController.Init();
    }

    private void Start()
    {
        GMHZ_Show.Instance.ShowNow();       
        taskController.MissionCompleted += ShowWinMenu;
    }

    void ShowWinMenu()
    {
        // Stops a second reward if MissionCompleted fires again while the win screen is up.
        if (winMenu.gameObject.activeSelf)
        {
            return;
        }
        Control.control.SetPause(true);
        // Unlocks the next level only when playing the highest unlocked level, capped at 30:
        // missionLevel 5 with highestLevel 5 makes it 6. rewards must have an entry at index
        // missionLevel.
        if (PlayerData.missionLevel == PlayerData.highestLevel  && PlayerData.missionLevel < 30)
        {
            PlayerData.highestLevel++;
        }
        Control.AddScore(taskController.rewards[PlayerData.missionLevel]);
        PlayerData.instance.SaveData();
        winMenu.Show(taskController.rewards[PlayerData.missionLevel]);
    }

    private IEnumerator DelayedAd()
    {
        float timeElapsed = 0;
        while (timeElapsed < 2f)
        {
            timeElapsed += Time.unscaledDeltaTime;
            yield return null;
        }
    }

    public void Pause()
    {
        Time.timeScale = 0;
        pause = true;
    }

    public void Play()
    {
        Time.timeScale = 1;
        pause = false;
    }

    public void Restart()
    {
        GMHZ_Show.Instance.ShowNow();
        PlayerData.instance.SaveData();
        Control.control.SetPause(false);
        // Time.timeScale carries over scene loads, so Play runs first to unfreeze the next scene.
        Play();
        SceneManager.LoadScene("suburbScene");

    }

    public void Menu()
    {
        PlayerData.instance.SaveData();
        Control.control.SetPause(false);
        Play();
        SceneManager.LoadScene("menu");
    }

    public void NextLevel()
    {      
        Control.control.SetPause(false);
        Play();
        if (PlayerData.missionLevel < 30)
        {
            PlayerData.missionLevel += 1;
        }
        PlayerData.instance.SaveData();

        SceneManager.LoadScene("suburbScene");
    }

    [ContextMenu("LoadHigest")]
    public void LoadLast()
    {
        PlayerData.missionLevel = PlayerData.highestLevel;
        SceneManager.LoadScene("suburbScene");
    }

    void OnDestroy()
    {
    }

    public void PopupMessage(string message, Transform gameObjectTransform, Vector3 popupPosition, Color color)
    {
        InGamePopup popup = pull.Pop("Popup").GetComponent<InGamePopup>();
        popup.Show(gameObjectTransform.position, color, message, 0);

        // Offsets the popup along the target's local axes, after Show has placed it at the
        // target's position.
        popup.transform.Translate(popupPosition.x, popupPosition.y, popupPosition.z, gameObjectTransform);       
    }

    public void OpenGameURL()
    {
        URLsManager.instance.OpenGameURL();
    }

    public void OpenFreeGamesURL()
    {
        URLsManager.instance.OpenFreeGamesURL();
    }
}
