using UnityEngine;

// The screen before a level starts; it pops in with a scale animation when asked to.
public class EntryLevelUI : UILogic
{
    static EntryLevelUI _instance;
    public static EntryLevelUI Instance {
        get { return _instance; }
    }

    public static bool m_bPlayScaleAnim;

    void Awake()
    {
        _instance = this;
        m_euUIType = EuUIType.enum_entry_level;
        m_oGameData = CGameDataMgr.Instance;
    }

    void Start()
    {
        if (m_bPlayScaleAnim) {
            m_bPlayScaleAnim = false;
            GetComponent<TweenScale>().PlayForward();
        }
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
