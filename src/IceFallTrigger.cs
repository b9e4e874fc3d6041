/*
 * When the player's front head enters this trigger, it asks the parent's RandomQTESlidePath to
 * start the pumice animation at once in the desert scene or, in other scenes, to move the stones
 * after one second.
 */
using UnityEngine;

public class IceFallTrigger : MonoBehaviour {

	private RandomQTESlidePath m_oQTEStoneMgr = null;
	 
	// Use this for initialization
	void Start () {
		// If the parent has no RandomQTESlidePath this stays null and the trigger does nothing.
		m_oQTEStoneMgr = transform.parent.GetComponent<RandomQTESlidePath>();
	}

    void OnTriggerEnter(Collider other) {
        if (m_oQTEStoneMgr != null && other.gameObject.layer == (int)EuLayer.eu_player_front_head) {
            if (GameMgr.g_euSceneType == EuSceneType.eu_scene_desert) {
                TriggerPumiceAnim();
            } else {
                Invoke("DelayTriggerStoneUpDown", 1.0f);
            }
        }
    }

    private void DelayTriggerStoneUpDown() {
        m_oQTEStoneMgr.TriggerStoneMove();
    }

    private void TriggerPumiceAnim() {
        m_oQTEStoneMgr.TriggerPumiceAnim();
    }
}
