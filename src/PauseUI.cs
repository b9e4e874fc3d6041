/*
 * Drives the pause panel. Awake walks the child transforms once, binding buttons by name to sign
 * codes 500 and 501 and caching labels and star sprites, then calls PauseControl.StopPlayingSfc
 * and shows the platform feature view. Start fetches the selected level's task info and fills the
 * task texts, score, time and stars. Update re-reads the energy, coin and diamond counts each
 * frame and resumes on the Android back key. Clicks are ignored during the prepare or countdown
 * state, and both quit and resume hide the feature view before handing off to PauseControl.
 */
using UnityEngine;

public class PauseUI : UILogic {
    GameMgr m_oGameMgr;

    LevelTask m_oLevelTask;

    UILabel m_labelEnergy;
    UILabel m_labelCoin;
    UILabel m_labelDiamond;

    UISprite m_spriteStar1;
    UISprite m_spriteStar2;
    UISprite m_spriteStar3;

    UISprite[] arrSpriteStar;

    UILabel m_labelTask1;

    UILabel m_labelTask2;

    UILabel m_labelTask3;

    UILabel m_labelScore;

    UILabel m_labelTime;

    PauseControl m_oPauseControl;

    void Awake() {
        m_euUIType = EuUIType.enum_pause_ui;
        m_oGameMgr = GameMgr.Instance;
        // UpdateData writes all three slots, so each of SpriteTask1 to SpriteTask3 must be found
        // here.
        arrSpriteStar = new UISprite[3];
        // This overload returns this object's own transform plus only active children, so a named
        // node that is inactive at Awake is not bound.
        Transform[] arrTrans = gameObject.GetComponentsInChildren<Transform>();
        int iCount = arrTrans.Length;
        GameObject objQuit = null;
        for (int i = 0; i < iCount; i++) {
            GameObject obj = arrTrans[i].gameObject;
            Transform trans = arrTrans[i];
            switch (arrTrans[i].name) {
                case "BtnQuit":
                    // The number given to Init comes back as iSign in OnBtnClick.
                    Init(obj, 500, true);
                    // Kept so the quit button can be deactivated after the loop while the tutorial
                    // is unfinished.
                    objQuit = obj;
                    break;
                case "BtnResume":
                    Init(obj, 501, true);
                    break;
                case "txtEnergy":
                    m_labelEnergy = obj.GetComponent<UILabel>();
                    break;
                case "txtCoin":
                    m_labelCoin = obj.GetComponent<UILabel>();
                    break;
                case "txtDiamond":
                    m_labelDiamond = obj.GetComponent<UILabel>();
                    break;
                case "SpriteTask1":
                    arrSpriteStar[0] = trans.FindChild("star1").GetComponent<UISprite>();
                    m_labelTask1 = trans.FindChild("txtTask1").GetComponent<UILabel>();
                    break;
                case "SpriteTask2":
                    arrSpriteStar[1] = trans.FindChild("star2").GetComponent<UISprite>();
                    m_labelTask2 = trans.FindChild("txtTask2").GetComponent<UILabel>();
                    break;
                case "SpriteTask3":
                    arrSpriteStar[2] = trans.FindChild("star3").GetComponent<UISprite>();
                    m_labelTask3 = trans.FindChild("txtTask3").GetComponent<UILabel>();
                    break;
                case "txtRes1":
                    m_labelScore = trans.GetComponent<UILabel>();
                    break;
                case "txtRes2":
                    m_labelTime = trans.GetComponent<UILabel>();
                    break;
                case "titleground":
                    // Level ids are 1-based, so the title shows the id as is while the lookups
                    // below subtract one.
                    trans.GetComponent<UILabel>().text = string.Format("[i]LEVEL {0}[/i]", SelectLevelUI.g_SelectLevelId);
                    break;
                default:
                    break;
            }
        }
        m_oGameData = CGameDataMgr.Instance;
        m_oPauseControl = new PauseControl();
        m_oPauseControl.StopPlayingSfc();
			
			Platform.ShowFeatureView();
			
        //新手指导
        if (!m_oGameData.IsFinishTutorial()) {
            // Until the tutorial is finished only the resume button stays usable.
            InactiveUI(objQuit);
        }
    }

    void Start() {
        // Level 1 maps to task index 0.
        m_oLevelTask = UIMgr.Instance.m_oLevelTaskMgr.GetLevelTaskInfo(SelectLevelUI.g_SelectLevelId - 1);
        UpdateData();
    }

    void RefreshBaseData() {
        m_labelEnergy.text = m_oGameData.GetEnergyCount();
        m_labelCoin.text = m_oGameData.CoinCount.ToString();
        m_labelDiamond.text = m_oGameData.DiamondCount.ToString();
    }
    void Update() {
        if (InputAndroidEscape()) {
            DealResume();
        }
        // Refreshed every frame so changes to these counts show without reopening the panel.
        RefreshBaseData();
    }

    void UpdateData() {
        RefreshBaseData();
        m_labelTask1.text = m_oLevelTask.GetTaskDescribe_1();
        m_labelTask2.text = m_oLevelTask.GetTaskDescribe_2();
        m_labelTask3.text = m_oLevelTask.GetTaskDescribe_3();

        int iLevelIndex = SelectLevelUI.g_SelectLevelId - 1;
        m_labelScore.text = m_oGameData.GetLevelScore(iLevelIndex).ToString();
        int iTime = m_oGameData.GetLevelTime(iLevelIndex);
        // Example: 125 seconds gives iM 2 and iS 5, printed digit by digit as 02:05.
        int iM = iTime / 60;
        int iS = iTime % 60;
        m_labelTime.text = string.Format("{0}{1}:{2}{3}", iM/10, iM%10, iS/10, iS%10);
        // The array needs at least three entries; true shows the lit sprite, false the empty one.
        bool[] arrStar = m_oGameData.GetLevelTaskState(iLevelIndex);
        for (int i = 0; i < 3; i++)
        {
            if (arrStar[i])
            {
                arrSpriteStar[i].spriteName = "xingxing_liang";
            }
            else {
                arrSpriteStar[i].spriteName = "xingxing_kong";
            }
        }
    }
	
	void DealResume() {
			
			Platform.HideFeatureView();
	
        m_oPauseControl.DealResume(this.transform);
    }
    public override void OnBtnClick(BaseButton obj) {
        // While play has not started, neither quit nor resume can act.
        if (m_oGameMgr.m_euGameState == EU_GAME_STATE.enum_game_state_prepare ||
            m_oGameMgr.m_euGameState == EU_GAME_STATE.enum_game_state_countdown) {
            return;
        }
        switch (obj.iSign) {
            case 500:  //quit
                Debug.Log("+++ PauseUI.OnBtnClick(BaseButton)");
					
					// The full-screen ad is requested before the feature view is hidden and quit
					// is handed to PauseControl.
					Adunion4Unity.Instance.ShowFullScreenAd("20");
				
					Platform.HideFeatureView();
					
                // PauseControl takes over the quit flow from here.
                m_oPauseControl.DealQuit();
                break;
            case 501:
                DealResume();
                break;
        }
    }
}
