/*
 * Main menu logic: it picks free or missions mode, and in free mode unlocks and shows the level
 * grid for the chosen scene. A scene is loaded only after the chosen mission level is stored in
 * PlayerData. The menu also opens store links through URLsManager and can wipe saved prefs from
 * the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public Sprite lvl_opened;
    public Sprite lvl_completed;
    public Button[] lvl_buttons;

    public GameObject levelsContainer;

    [SerializeField] private bool openAllLevels;
    public GameObject loadingScreen;

    public Image[] levelLockImages;
    public GameObject[] lvlText;

    public GameRegime gameRegime = GameRegime.Free;

    public string levelName = string.Empty;

    void Start()
    {
    }

    public void SetGameRegimeFree()
    {
        gameRegime = GameRegime.Free;
    }

    public void SetGameRegimeMissions()
    {
        gameRegime = GameRegime.Missions;
    }

    public void OnSceneChonsen(string sceneName)
    {
        levelName = sceneName;
        if (gameRegime == GameRegime.Free)
        {
            OpenLevels();            
            levelsContainer.SetActive(true);
        }
        else
        {
            LoadLevel(0, sceneName);
        }        
    }

    public void OpenLevels()
    {        
        int openedCount = 0;
        // With openAllLevels set, 30 buttons are unlocked, so lvl_buttons, levelLockImages and
        // lvlText each need at least 30 entries.
        if (openAllLevels == true)
            openedCount = 30;
        else
            openedCount = PlayerData.highestLevel;

        for (int i = 0; i < openedCount; i++)
        {
            lvl_buttons[i].interactable = true;
            lvl_buttons[i].GetComponent<Image>().sprite = lvl_completed;
            levelLockImages[i].enabled = false;
            lvlText[i].SetActive(true);
        }

        // Every unlocked button first gets the completed sprite, then the highest reached one is
        // switched to the opened sprite. For example, highestLevel 3 marks buttons 0 and 1
        // completed and button 2 opened. A highestLevel of zero is raised to 1 so the index stays
        // valid.
        if (PlayerData.highestLevel - 1 < 0)
            PlayerData.highestLevel += 1;
        lvl_buttons[PlayerData.highestLevel - 1].interactable = true;
        lvl_buttons[PlayerData.highestLevel - 1].GetComponent<Image>().sprite = lvl_opened;
    }

    public void LoadLevel(int lvl)
    {
        LoadLevel(lvl, levelName);
    }

    public void LoadLevel(int lvl, string scene)
    {
        loadingScreen.SetActive(true);
        PlayerData.missionLevel = lvl;
        SceneManager.LoadScene(scene);
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
    }

    public void LoadFreeGamesURL()
    {
        Debug.Log("FreeGamesURL");
        URLsManager.instance.OpenFreeGamesURL();
    }

    public void RateUsURL()
    {
        Debug.Log("GameURL");
        URLsManager.instance.OpenGameURL();
    }
}
