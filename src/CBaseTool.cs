/*
 * A track tool: when enabled it snaps onto the pipe surface below it, and when knocked away by a
 * shield it flies off along the player's motion and hides itself after 0.6 seconds. Update drives
 * that flight only while bFly is set and the renderer is visible.
 */
using UnityEngine;
/// <summary>
/// 工具基本操作
/// </summary>
public class CBaseTool : MonoBehaviour {

    public EuProp m_euProp;     //tool name

    protected bool bFly = false;
    private Vector3 EndPos;

	#region Method
    /// <summary>
    /// 掩盖道具，未启动，进入范围
    /// </summary>
    /// <param name="prop">道具名称</param>
    /// <param name="layer">高度图层</param>
    protected void DealProp(EuProp prop, int layer) {
        // Only the player's front-head layer hands the tool to the player's tool manager; other
        // layers are ignored.
        if (layer == (int)EuLayer.eu_player_front_head) {
            Player.GetInstance().m_oToolMgr.DealActive(prop, this);
        }
    }

    protected void OnEnable() {
		RaycastHit hit;
		// Casts 20 units downward from one unit above, against the pipe body mask only; with no
		// hit the orientation is left as it is.
		if(UnityEngine.Physics.Raycast(transform.position+Vector3.up, -Vector3.up, out hit, 20.0f, CommonData.layerMaskPipeBody)){
			transform.up = hit.normal;

			ComponentData csHitData = hit.transform.GetComponent<ComponentData>();
			Vector3 v;
			transform.forward=-csHitData.GetCurDirect(hit.point, out v);
		}
    }

	public void DisappearByShieldProp() {
		bFly = true;
        Transform player = Player.GetInstance().transform;
		// Random.Range(1, 11) gives 1 to 10, so left (-1) and right (1) each come up five times in
		// ten.
		int iTemp = (UnityEngine.Random.Range(1, 11) % 2 == 1) ? 1 : -1;
		EndPos = transform.position + 
					(player.rigidbody.velocity.normalized * 10.0f + iTemp * player.right * 3.0f);
		EndPos.y += 4.0f;
		Vector3 v3Temp = transform.eulerAngles;
        v3Temp.x += 180.0f;
        transform.eulerAngles = v3Temp;
		
		// The target drops 8 units at 0.3 s, ending 4 units below the start height, and the tool
		// is hidden at 0.6 s.
		Invoke("Decrease", 0.3f);
		Invoke("InactiveMyself", 0.6f);
	}

    private void Decrease() {
        EndPos.y -= 8.0f;
    }

	public void InactiveMyself() {
		gameObject.SetActiveRecursively(false);
		bFly = false;
	}

    public void Update() {
        CollideFly();
    }

    private void CollideFly() {
		if(!bFly)
			return;
        // Moves 6*deltaTime of the remaining distance each frame, about a tenth at 60 fps, so the
        // flight eases in.
        transform.position = Vector3.Lerp(transform.position, EndPos, 6.0f * Time.deltaTime);
    }

    void OnBecameVisible() {
        enabled = true;
    }


    /// <summary>
    /// Disabling the component stops Update, so an unseen tool does not move.
    /// </summary>
    void OnBecameInvisible() {
        enabled = false;
    }
	
	#endregion Method
}
