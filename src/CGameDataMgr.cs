using System;
using UnityEngine;

// The player's progress, kept in PlayerPrefs: energy, the tutorial, the daily bonus, the more
// games hint and the first launch.
public class CGameDataMgr
{
    const string KEY_FIRST_OPEN = "FirstOpenGame";
    const string KEY_ENERGY = "Energy";
    const string KEY_MORE_GAME = "EnterMoreGame";
    const string KEY_SIGN_DATE = "SignDate";
    const string KEY_SPECIAL_DATE = "SpecialLevelDate";
    const string KEY_SPECIAL_PLAYED = "SpecialLevelPlayed";

    static CGameDataMgr g_oInstance;
    public static CGameDataMgr Instance {
        get {
            if (g_oInstance == null) {
                g_oInstance = new CGameDataMgr();
            }
            return g_oInstance;
        }
    }

    public static EuPhoneConfiguration g_euPhoneConfig = EuPhoneConfiguration.eu_config_normal;

    public TutorialControl m_oTutorialControl;
    public int m_iCurVRLevelIndex;

    bool m_bFirstOpenGame;
    bool m_bStatistics;
    int m_iEnergy;
    int m_iRecoverSeconds;
    string m_strSignDate;

    CGameDataMgr()
    {
        m_bFirstOpenGame = !PlayerPrefs.HasKey(KEY_FIRST_OPEN);
        PlayerPrefs.SetInt(KEY_FIRST_OPEN, 1);
        m_iEnergy = PlayerPrefs.GetInt(KEY_ENERGY, CommonData.MAX_ENERGY);
        m_oTutorialControl = new TutorialControl();
    }

    public bool IsFirstOpenGame {
        get { return m_bFirstOpenGame; }
    }

    public bool IsFinishTutorial()
    {
        return m_oTutorialControl.IsFinish();
    }

    public string GetEnergyCount()
    {
        return m_iEnergy.ToString();
    }

    // A level costs one energy to start; with none left it does not start.
    public bool UseEnergy()
    {
        if (m_iEnergy <= 0) {
            return false;
        }
        m_iEnergy--;
        PlayerPrefs.SetInt(KEY_ENERGY, m_iEnergy);
        Debug.Log("[energy] " + m_iEnergy + " left");
        return true;
    }

    public int CoinCount {
        get { return PlayerPrefs.GetInt("Coin"); }
    }

    public int DiamondCount {
        get { return PlayerPrefs.GetInt("Diamond"); }
    }

    // An endless or special run's coins and diamonds go to the player's.
    public void AddCoinAndDiamond(int iCoin, int iDiamond)
    {
        PlayerPrefs.SetInt("Coin", CoinCount + iCoin);
        PlayerPrefs.SetInt("Diamond", DiamondCount + iDiamond);
    }

    // A level's best score and best time (seconds), and its three tasks done as the bits 1, 2, 4;
    // iLevelIndex counts from 0.
    public int GetLevelScore(int iLevelIndex)
    {
        return PlayerPrefs.GetInt("LevelScore" + iLevelIndex);
    }

    public int GetLevelTime(int iLevelIndex)
    {
        return PlayerPrefs.GetInt("LevelTime" + iLevelIndex);
    }

    // An ended run: its coins are added, its score kept where it beats the best, its time where
    // the run reached the end line faster (a time of 0 is none yet), and the tasks it met (bits
    // 1, 2, 4) join those met before.
    public void SaveLevelResult(int iLevelIndex, int iScore, int iTime, bool bFinished, int iCoin, int iTaskState)
    {
        PlayerPrefs.SetInt("Coin", CoinCount + iCoin);
        if (iScore > GetLevelScore(iLevelIndex)) {
            PlayerPrefs.SetInt("LevelScore" + iLevelIndex, iScore);
        }
        if (bFinished && (GetLevelTime(iLevelIndex) == 0 || iTime < GetLevelTime(iLevelIndex))) {
            PlayerPrefs.SetInt("LevelTime" + iLevelIndex, iTime);
        }
        PlayerPrefs.SetInt("LevelTaskState" + iLevelIndex, PlayerPrefs.GetInt("LevelTaskState" + iLevelIndex) | iTaskState);
    }

    public bool[] GetLevelTaskState(int iLevelIndex)
    {
        int iState = PlayerPrefs.GetInt("LevelTaskState" + iLevelIndex);
        return new bool[] { (iState & 1) != 0, (iState & 2) != 0, (iState & 4) != 0 };
    }

    public bool IsCompleteEnterOnceMoreGame()
    {
        return PlayerPrefs.GetInt(KEY_MORE_GAME) == 1;
    }

    public void SetEnterMoreGameHint()
    {
        PlayerPrefs.SetInt(KEY_MORE_GAME, 1);
    }

    // Sends the launch's statistics once a run.
    public void StatisticsOnceWithFlurry()
    {
        if (m_bStatistics) {
            return;
        }
        m_bStatistics = true;
        Debug.Log("[flurry] launch: first open " + m_bFirstOpenGame + ", tutorial finished " + IsFinishTutorial());
    }

    // Called once a second: below the maximum, one energy point comes back every
    // ENERGY_RECOVER_SECONDS.
    public void RecoveryEnergy()
    {
        if (m_iEnergy >= CommonData.MAX_ENERGY) {
            m_iRecoverSeconds = 0;
            return;
        }
        m_iRecoverSeconds++;
        if (m_iRecoverSeconds >= CommonData.ENERGY_RECOVER_SECONDS) {
            m_iRecoverSeconds = 0;
            m_iEnergy++;
            PlayerPrefs.SetInt(KEY_ENERGY, m_iEnergy);
        }
    }

    static string Today()
    {
        return DateTime.Now.ToString("yyyyMMdd");
    }

    public void InitDailyBonus()
    {
        m_strSignDate = PlayerPrefs.GetString(KEY_SIGN_DATE, "");
    }

    // True once today's daily bonus has been taken.
    public bool IsSignComplete()
    {
        return m_strSignDate == Today();
    }

    // Takes today's daily bonus: its coins, and today recorded as taken.
    public void SignDailyBonus()
    {
        PlayerPrefs.SetInt("Coin", CoinCount + CommonData.DAILY_BONUS_COIN);
        m_strSignDate = Today();
        PlayerPrefs.SetString(KEY_SIGN_DATE, m_strSignDate);
        Debug.Log("[daily bonus] " + CommonData.DAILY_BONUS_COIN + " coins, " + CoinCount + " in all");
    }

    // The special levels' plays start again each day.
    public void InitSpecialLevelData()
    {
        if (PlayerPrefs.GetString(KEY_SPECIAL_DATE, "") != Today()) {
            PlayerPrefs.SetString(KEY_SPECIAL_DATE, Today());
            PlayerPrefs.SetInt(KEY_SPECIAL_PLAYED, 0);
        }
    }

    // One special level a day, coin or gems.
    public bool IsSpecialLevelPlayed()
    {
        return PlayerPrefs.GetInt(KEY_SPECIAL_PLAYED) > 0;
    }

    public void CountSpecialLevelPlayed()
    {
        PlayerPrefs.SetInt(KEY_SPECIAL_PLAYED, PlayerPrefs.GetInt(KEY_SPECIAL_PLAYED) + 1);
    }

    // The level bought for a vehicle or accessory (index from 0), 1 to 3.
    public int GetVehicleLevel(int iVehicleIndex)
    {
        return PlayerPrefs.GetInt("VehicleLevel" + iVehicleIndex, 1);
    }

    public int GetOrnamentLevel(int iOrnamentIndex)
    {
        return PlayerPrefs.GetInt("OrnamentLevel" + iOrnamentIndex, 1);
    }

    // Statistics over all runs.
    public int UseTools {
        get { return PlayerPrefs.GetInt("UseTools"); }
        set { PlayerPrefs.SetInt("UseTools", value); }
    }

    public int DiedTimes {
        get { return PlayerPrefs.GetInt("DiedTimes"); }
        set { PlayerPrefs.SetInt("DiedTimes", value); }
    }

    public int SlideMeters {
        get { return PlayerPrefs.GetInt("SlideMeters"); }
        set { PlayerPrefs.SetInt("SlideMeters", value); }
    }

    // Tilt steering unless the settings chose the touch buttons.
    public bool IsGravityControl()
    {
        return PlayerPrefs.GetInt("GravityControl", 1) == 1;
    }

    public void SetGravityControl(bool bGravity)
    {
        PlayerPrefs.SetInt("GravityControl", bGravity ? 1 : 0);
        Debug.Log("[setting] steering by " + (bGravity ? "tilt" : "the touch buttons"));
    }

    // The camera view the player chose last; until the first change the camera tutorial is due.
    public bool IsFirstFollow()
    {
        return PlayerPrefs.GetInt("FirstFollow") == 1;
    }

    public void SaveFollowType(bool bFirstPerson)
    {
        PlayerPrefs.SetInt("FirstFollow", bFirstPerson ? 1 : 0);
    }

    public bool IsNoFinishShiftViewFlag()
    {
        return !PlayerPrefs.HasKey("FirstFollow");
    }
}
