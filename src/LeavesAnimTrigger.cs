/*
 * Plays the leaf fall animation on four named children of a small tree when the player enters its
 * trigger.
 */
using UnityEngine;

/// <summary>
/// Python和角色接触后的小树动画触发器
/// </summary>
public class LeavesAnimTrigger : MonoBehaviour {

	private GameObject objLeaves1;
	private GameObject objLeaves3;
	private GameObject objLeaves5;
	private GameObject objLeaves6;

	// Use this for initialization
	void Awake () {
		// Enumerates the direct children and keeps those named leaves1, leaves3, leaves5 and
		// leaves6; a missing one stays null.
		foreach(Transform child in transform.GetComponent<Transform>()) {
			switch (child.name) {
				case "leaves1":
					objLeaves1 = child.gameObject;
					break;
				case "leaves3":
					objLeaves3 = child.gameObject;
					break;
				case "leaves5":
					objLeaves5 = child.gameObject;
					break;
				case "leaves6":
					objLeaves6 = child.gameObject;
					break;
			}
		}
	}

	// The rider (layer 14) brushing the small tree brings down each of its leaves.
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer) {
			Debug.Log("[scene] leaves fall");
			foreach (int index in new int[]{ 1, 3, 5, 6 }) {
				PlayLeavesAnim(index);
			}
		}
	}

	public void PlayLeavesAnim(int index) {
		GameObject leave;
		// Indexes other than 1, 3, 5 and 6 return without playing anything.
		switch (index) {
			case 1:
				leave = objLeaves1;
				break;
			case 3:
				leave = objLeaves3;
				break;
			case 5:
				leave = objLeaves5;
				break;
			case 6:
				leave = objLeaves6;
				break;
			default:
				return;
		}
		// Speed 2 plays AnimLeaves at double rate; it is set again before Play on each call.
		leave.animation["AnimLeaves"].speed = 2.0f;
		leave.animation.Play("AnimLeaves");		
	}
}
