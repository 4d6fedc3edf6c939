/*
 * Keeps player progress in static fields and saves it with PlayerPrefs. The first instance
 * survives scene loads and loads the data, and later copies are destroyed. Without a saved
 * GoldCurrent key, defaults are set and written at once.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    public static int scores;
    public static int playerLevel;
    public static int missionLevel;
    public static int highestLevel;
    public static int maxHealth;
    public static int lvlHealth;
    public static int attak1lvl;
    public static int attak2lvl;
    public static int attak3lvl;
    public static PlayerData instance;

    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            LoadData();
        }
        else
        if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void LoadData()
    {
        // GoldCurrent marks existing save data. The key strings, spelling included, must match
        // those in SaveData, or saved progress is not found.
        if (!(PlayerPrefs.HasKey("GoldCurrent")))
        {
            LoadDefault();
            return;
        }

        scores = PlayerPrefs.GetInt("GoldCurrent");
        playerLevel = PlayerPrefs.GetInt("PlayerLevel");
        highestLevel = PlayerPrefs.GetInt("HigestLevel");
        maxHealth = PlayerPrefs.GetInt("MaxHealth");
        attak1lvl = PlayerPrefs.GetInt("Attak1lvl");
        attak2lvl = PlayerPrefs.GetInt("Attak2lvl");
        attak3lvl = PlayerPrefs.GetInt("Attak3lvl");
        lvlHealth = PlayerPrefs.GetInt("LvlHealth");
    }

    private void LoadDefault()
    {
        scores = 0;
        playerLevel = 1;
        highestLevel = 1;        
        Debug.Log("LoadDefault");
        maxHealth = 100;
        lvlHealth = 0;
        attak1lvl = 1;
        attak2lvl = 1;
        attak3lvl = 1;        
        SaveData();
    }

    public void SaveData()
    {
        // The score comes from Control, so the 0 set in LoadDefault is replaced by Control.score
        // when saving. missionLevel is never stored.
        scores = Control.score;
        PlayerPrefs.SetInt("GoldCurrent", Control.score);
        PlayerPrefs.SetInt("PlayerLevel", playerLevel);
        PlayerPrefs.SetInt("HigestLevel", highestLevel);
        PlayerPrefs.SetInt("MaxHealth", maxHealth);
        PlayerPrefs.SetInt("Attak1lvl", attak1lvl);
        PlayerPrefs.SetInt("Attak2lvl", attak2lvl);
        PlayerPrefs.SetInt("Attak3lvl", attak3lvl);
        PlayerPrefs.SetInt("LvlHealth", lvlHealth);
        PlayerPrefs.Save();
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        // Erases every PlayerPrefs key, not just this class's keys, so the next LoadData falls
        // back to defaults.
        PlayerPrefs.DeleteAll();
    }
}
