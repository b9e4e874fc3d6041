/*
 * Holds inspector-assigned prefabs and textures for the player character, carriers, ornaments and
 * effects, and builds carrier and ornament instances from an index and a level. Awake publishes
 * the component as a static instance that GetInstance returns, and OnDestroy clears it only if it
 * is still this component. GetRolerPrefab hands back a prefab without instantiating it, while
 * GetCarrier and GetOrnament return new copies. Lower carrier levels are made by instantiating the
 * full model and destroying named child parts, so each prefab must keep those child names, or
 * FindChild returns null and the next line throws.
 */
using UnityEngine;
// prefab管理器
public class PrefabMgr : MonoBehaviour
{
	/// <summary>
	/// Stays null until some PrefabMgr has run Awake; if two exist, the one that woke last wins.
	/// </summary>
	private static PrefabMgr m_oInstance;
	//主角
	public GameObject m_RolerMan;
	public GameObject m_RolerBoy;
	public GameObject m_RolerGirl;
	public GameObject m_RolerOldMan;
	public GameObject m_RolerPenguin;
	public GameObject m_RolerAlpaca;
	public GameObject m_RolerRefrigerator;
	//载脚器
	public GameObject m_CarrierSwimRing;
	public GameObject m_CarrierSwinRing2;
	public GameObject m_CarrierSurfboard;
	public GameObject m_CarrierSurfboard2;
	public GameObject m_CarrierIron;
	public GameObject m_CarrierFish;
	public GameObject m_CarrierShell;
	public GameObject m_CarrierRaft;
	public Texture m_textureIron1;
	public Texture m_textureIron2;
	public Texture m_textureFish1;
	public Texture m_textureFish2;
	//配饰
	public GameObject m_ornamentWing;
	public GameObject m_ornamentSharkFin;
	public GameObject m_ornamentFeets;
	public GameObject m_ornamentGoldBag;
	public GameObject m_ornamentCape;
	public GameObject m_ornamentHat;
	public GameObject m_ornamentHair;
	//管子
	public GameObject[] m_arrPipePart;
	//终点积水池
	public GameObject m_TerminalWaterPool;
	//纸船效果
	public GameObject m_RevealDanger;
	public Texture m_textureBall_1;
	public Texture m_textureBall_2;
	public Texture m_textureBall_3;
	public Texture m_textureBall_4;
	public GameObject m_SmokeEffect;
	public GameObject m_SprayEffect;
	public GameObject m_SnowEffect;
	public GameObject m_RolerShadow;
	public GameObject m_hatLeftTassel;
	public GameObject m_hatRightTassel;
	public Texture m_textureRock1;
	public Texture m_textureRock1Snow;
	public Texture m_textureRock2;
	public Texture m_textureRock2Snow;
	public Texture m_textureRock3;
	public Texture m_textureRock3Snow;
	public Texture m_textureRock4;
	public Texture m_textureRock4Snow;
	public Texture m_textureSnowGround;
	public Texture m_textureForestGrotto;

	void Awake()
	{
		m_oInstance = this;
	}

	public static PrefabMgr GetInstance()
	{
		return m_oInstance;
	}

	void OnDestroy()
	{
		// Keeps a destroyed, superseded instance from clearing the newer one.
		if (m_oInstance == this)
		{
			m_oInstance = null;
		}
	}

	/// <summary>
	/// 获得主角prefab
	/// </summary>
	/// <param name="rolerIndex"></param>
	/// <returns></returns>
	public GameObject GetRolerPrefab(int rolerIndex)
	{
		// Valid indices are 0 to 6; any other value, negative ones included, falls back to the
		// refrigerator prefab.
		switch (rolerIndex)
		{
			case 0:
				return m_RolerMan;
			case 1:
				return m_RolerBoy;
			case 2:
				return m_RolerGirl;
			case 3:
				return m_RolerOldMan;
			case 4:
				return m_RolerPenguin;
			case 5:
				return m_RolerAlpaca;
			case 6:
				return m_RolerRefrigerator;
			default:
				return m_RolerRefrigerator;
		}
	}

	/// <summary>
	/// 获得主角脚下载者
	/// </summary>
	/// <param name="vehicleIndex"></param>
	/// <param name="carrierLevel"></param>
	/// <returns></returns>
	public GameObject GetCarrier(int vehicleIndex, int carrierLevel)
	{
		// Index 0 means no carrier and returns null; out-of-range indices get the fish. Note the
		// index order (4 raft, 5 shell, 6 fish) differs from the field order.
		switch (vehicleIndex)
		{
			case 0:
				return null;
			case 1:
				return GetSwimRingByLevel(carrierLevel);
			case 2:
				return GetSurfboardByLevel(carrierLevel);
			case 3:
				return GetIronByLevel(carrierLevel);
			case 4:
				return GetRaftByLevel(carrierLevel);
			case 5:
				return GetShellByLevel(carrierLevel);
			case 6:
				return GetFishByLevel(carrierLevel);
			default:
				return GetFishByLevel(carrierLevel);
		}
	}

	/// <summary>
	/// 根据等级获得游泳圈
	/// </summary>
	/// <param name="level">1,2,3</param>
	/// <returns></returns>
	private GameObject GetSwimRingByLevel(int level)
	{
		GameObject obj;
		// Level 0 or lower also counts as level 1; level 2 takes the second ring without its duck
		// part; level 3 and above keep the full second ring.
		if (level <= 1)
		{
			obj = Instantiate(m_CarrierSwimRing) as GameObject;
		}
		else
		{
			obj = Instantiate(m_CarrierSwinRing2) as GameObject;
			if (level == 2)
			{
				Transform duckPart = obj.transform.FindChild("yazi_lingjian");
				// Destroy only takes effect at the end of the frame, so detaching first takes the
				// part out of the returned hierarchy at once for any code that reads it this
				// frame.
				duckPart.parent = null;
				Destroy(duckPart.gameObject);
			}
		}
		return obj;
	}

	/// <summary>
	/// 根据等级获得冲浪板
	/// </summary>
	/// <param name="level"></param>
	/// <returns></returns>
	private GameObject GetSurfboardByLevel(int level)
	{
		GameObject obj;
		// Same scheme as the swim ring: level 1 or lower gives the basic board, 2 the second board
		// minus one part, 3 or more the full second board.
		if (level <= 1)
		{
			obj = Instantiate(m_CarrierSurfboard) as GameObject;
		}
		else
		{
			obj = Instantiate(m_CarrierSurfboard2) as GameObject;
			if (level == 2)
			{
				Transform boardPart = obj.transform.FindChild("chonglangban3");
				boardPart.parent = null;
				Destroy(boardPart.gameObject);
			}
		}
		return obj;
	}

	/// <summary>
	/// 根据等级获得铁皮桶
	/// </summary>
	/// <param name="level"></param>
	/// <returns></returns>
	private GameObject GetIronByLevel(int level)
	{
		GameObject obj = Instantiate(m_CarrierIron) as GameObject;
		Transform iron = obj.transform.FindChild("iron3_mesh");
		// Only level 3 keeps iron3_mesh. Because sharedMaterial is written, the texture goes onto
		// the material asset, so every renderer using that material, in this and other instances,
		// shows it. For example, level 2 sets the second texture and then removes the mesh.
		if (level != 3)
		{
			if (level <= 1)
			{
				iron.renderer.sharedMaterial.mainTexture = m_textureIron1;
			}
			else
			{
				iron.renderer.sharedMaterial.mainTexture = m_textureIron2;
			}
			iron.parent = null;
			Destroy(iron.gameObject);
		}
		else
		{
			iron.renderer.sharedMaterial.mainTexture = m_textureIron2;
		}

		return obj;
	}

	/// <summary>
	/// 根据等级获得飞天金鱼
	/// </summary>
	/// <param name="level"></param>
	/// <returns></returns>
	private GameObject GetFishByLevel(int level)
	{
		GameObject obj = Instantiate(m_CarrierFish) as GameObject;
	    Transform fish = obj.transform.FindChild("joint23");
		// Unlike the swim ring, any level other than 3 counts as a lower level here, so level 4
		// ends up like level 2: no crown and no wing rings, with the second texture.
		if (level != 3)
		{
			Transform crown = fish.FindChild("crown_mesh");
			crown.parent = null;
			Destroy(crown.gameObject);
			if (level <= 1)
			{
				fish.renderer.sharedMaterial.mainTexture = m_textureFish1;
			}
			else
			{
				fish.renderer.sharedMaterial.mainTexture = m_textureFish2;
			}
			// The path is relative to joint23; both ring meshes hang under this joint chain.
			Transform wing = fish.FindChild("joint25/joint26/joint27");
			Transform wing1 = wing.FindChild("ring1_mesh");
			wing1.parent = null;
			Destroy(wing1.gameObject);
			Transform wing2 = wing.FindChild("joint28/ring2_mesh");
			wing2.parent = null;
			Destroy(wing2.gameObject);
		}
		else
		{
			fish.renderer.sharedMaterial.mainTexture = m_textureFish2;
		}

		return obj;
	}

	/// <summary>
	/// 根据等级获得三角洲好帮手
	/// </summary>
	/// <param name="level"></param>
	/// <returns></returns>
	private GameObject GetShellByLevel(int level)
	{
		GameObject obj = Instantiate(m_CarrierShell) as GameObject;
		Transform shell = obj.transform.FindChild("shell_a_mesh");
		// Level 1 or lower removes both pearls, level 2 removes only the second, and level 3 or
		// above keeps both.
		if (level <= 1)
		{
			Transform pearl2 = shell.FindChild("pearl2_mesh");
			pearl2.parent = null;
			Destroy(pearl2.gameObject);
			Transform pearl1 = shell.FindChild("pearl1_mesh");
			pearl1.parent = null;
			Destroy(pearl1.gameObject);
		}
		else if (level == 2)
		{
			Transform pearl2 = shell.FindChild("pearl2_mesh");
			pearl2.parent = null;
			Destroy(pearl2.gameObject);
		}
		return obj;
	}

	/// <summary>
	/// 根据等级获得冰天雪地的交通工具
	/// </summary>
	/// <returns></returns>
	private GameObject GetRaftByLevel(int level)
	{
		GameObject obj = Instantiate(m_CarrierRaft) as GameObject;
		if (level <= 1)
		{
			// The array also holds the root itself, which Instantiate names after the prefab plus
			// "(Clone)". That is why the root is matched by that name and skipped. It is a
			// snapshot, so detaching parents during the loop does not change what gets visited.
			Transform[] trans = obj.GetComponentsInChildren<Transform>();
			int myArraylength = trans.Length;
			for (int i = 0; i < myArraylength; i++)
			{
				// Every transform not named here is removed, including any children of the kept
				// meshes. Level 3 or above skips both branches and keeps the whole raft.
				if (trans[i].name.Equals("raft1_mesh") || trans[i].name.Equals("raft(Clone)"))
				{
					continue;
				}
				trans[i].parent = null;
				Destroy(trans[i].gameObject);
			}
		}
		else if (level == 2)
		{
			Transform[] trans = obj.GetComponentsInChildren<Transform>();
			int myArraylength = trans.Length;
			for (int i = 0; i < myArraylength; i++)
			{
				if (trans[i].name.Equals("raft1_mesh") || trans[i].name.Equals("raft(Clone)") ||
				    trans[i].name.Equals("raft2_mesh"))
				{
					continue;
				}
				trans[i].parent = null;
				Destroy(trans[i].gameObject);
			}
		}

		return obj;
	}

	/// <summary>
	/// 根据配饰索引获得配饰
	/// </summary>
	/// <param name="ornamentIndex"></param>
	/// <returns></returns>
	public GameObject GetOrnament(int ornamentIndex)
	{
		// Index 0 gives no ornament and out-of-range indices give the hair. Cases 3 and 6 build
		// composites, and the object returned is the root that carries the other parts.
		switch (ornamentIndex)
		{
			case 0:
				return null;
				
			case 1:
				return Instantiate(m_ornamentWing) as GameObject;
				
			case 2:
				return Instantiate(m_ornamentSharkFin) as GameObject;
				
			case 3:
				// The second feet instance is attached under the first by Conjunction, so the
				// caller gets both through leftFrontFeet.
				GameObject leftFrontFeet = Instantiate(m_ornamentFeets) as GameObject;
				GameObject rightFrontFeet = Instantiate(m_ornamentFeets) as GameObject;
				Conjunction(leftFrontFeet.transform, rightFrontFeet.transform);
				return leftFrontFeet;
				
			case 4:
				return Instantiate(m_ornamentGoldBag) as GameObject;

			case 5:
				return Instantiate(m_ornamentCape) as GameObject;

			case 6:
				GameObject hat = Instantiate(m_ornamentHat) as GameObject;
				GameObject leftTassel = Instantiate(m_hatLeftTassel) as GameObject;
				
				// Assigning parent keeps the world pose, so the local position, rotation and scale
				// below are what place the tassel on the hat. Both tassels get the same local
				// pose.
				leftTassel.transform.parent = hat.transform;
				leftTassel.transform.localPosition = new Vector3(0.102f, -0.003f, 0.005f);
				leftTassel.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
				leftTassel.transform.localScale = new Vector3(1f, 1f, 1f);
				GameObject rightTassel = Instantiate(m_hatRightTassel) as GameObject;
				
				rightTassel.transform.parent = hat.transform;
				rightTassel.transform.localPosition = new Vector3(0.102f, -0.003f, 0.005f);
				rightTassel.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
				rightTassel.transform.localScale = new Vector3(1f, 1f, 1f);
				return hat;
				
			default:
				return Instantiate(m_ornamentHair) as GameObject;
		}
	}

	/// <summary>
	/// 连接
	/// </summary>
	public void Conjunction(Transform parentFrog, Transform childFrog)
	{
		childFrog.name = "frog";
		// Position and rotation are set after reparenting, so they are relative to parentFrog. The
		// child is renamed "frog".
		childFrog.parent = null;
		childFrog.parent = parentFrog;
		childFrog.localPosition = new Vector3(0.35f, -0.09f, -0.3f);
		childFrog.localEulerAngles = new Vector3(1.738f, 29.751f, 351.67f);
	}

	public GameObject[] CloneFrontFrog()
	{
		// Returns two separate copies that are not joined together, unlike ornament index 3.
		GameObject[] arr = new GameObject[2];
		arr[0] = Instantiate(m_ornamentFeets) as GameObject;
		arr[1] = Instantiate(m_ornamentFeets) as GameObject;
		return arr;
	}
}
