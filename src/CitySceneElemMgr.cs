/*
 * Holds an inspector-assigned prefab array for scene elements, with no logic of its own.
 */
using UnityEngine;

// 场景中出现的prefab管理器
public class CitySceneElemMgr : MonoBehaviour
{

	public GameObject[] arrPrefab;
}
