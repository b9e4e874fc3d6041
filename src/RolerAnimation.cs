using UnityEngine;

/// <summary>
/// The rider model's animations, on the root of each rider prefab (an Animation beside it, the
/// animation root "root" below it with the mesh). Each EuAnimationType plays its clip at the speed
/// in arrAnimSpeed; turning clips run at the rotate speed of the current camera view, backwards
/// for the left turn.
/// </summary>
public class RolerAnimation : MonoBehaviour
{
    // Clip names in EuAnimationType order.
    private static readonly string[] ANIM_NAME = {
        "run", "rotation", "rotation", "rotation_back", "rotation_back", "sit", "hypsokinesis",
        "run_idle", "fly", "fly_2", "fly_end", "swim", "trip",
    };

    protected float m_fThirdRotateSpeed = 1f;
    protected float m_fFirstRotateSpeed = 1.5f;
    protected float[] arrAnimSpeed = { 1f, 1f, -1f, 1f, -1f, 0.8f, 1f, 1.3f, 1f, 1.3f, 0.5f, 1f, 1f };

    // Player turns the turning clips off while the rider trips.
    public bool m_bCheckRotateAnim = true;
    public Renderer m_oRenderRoler;
    public GameObject m_objCarrier;
    public GameObject m_objRoot;

    void Awake()
    {
        m_objRoot = transform.FindChild("root").gameObject;
        m_oRenderRoler = m_objRoot.GetComponentInChildren<Renderer>();
    }

    public virtual void SetCurPlayAnim(EuAnimationType state)
    {
        string strAnim = ANIM_NAME[(int)state];
        animation[strAnim].speed = arrAnimSpeed[(int)state];
        animation.CrossFade(strAnim, 0.2f);
    }

    public void SetAnimSpeed(EuAnimationType state, float speed)
    {
        arrAnimSpeed[(int)state] = speed;
    }

    /// <summary>The turning clips' speed follows the camera view: first person turns faster.</summary>
    public virtual void SetUsingRotateAnim()
    {
        float fSpeed = CameraFollow.g_bFirstPersonFollow ? m_fFirstRotateSpeed : m_fThirdRotateSpeed;
        arrAnimSpeed[(int)EuAnimationType.anim_right_rotation] = fSpeed;
        arrAnimSpeed[(int)EuAnimationType.anim_left_rotation] = -fSpeed;
        arrAnimSpeed[(int)EuAnimationType.anim_right_rotation_back] = fSpeed;
        arrAnimSpeed[(int)EuAnimationType.anim_left_rotation_back] = -fSpeed;
    }

    public void PlayRotateAnim(bool bLeft, bool bNoVehicle)
    {
        PlayRotate(bLeft ? EuAnimationType.anim_left_rotation : EuAnimationType.anim_right_rotation, bNoVehicle);
    }

    public void PlayRotateBackAnim(bool bLeft, bool bNoVehicle)
    {
        PlayRotate(bLeft ? EuAnimationType.anim_left_rotation_back : EuAnimationType.anim_right_rotation_back, bNoVehicle);
    }

    // Without a vehicle the rider turns on its own body: the clip of the same name with "_novehicle".
    private void PlayRotate(EuAnimationType state, bool bNoVehicle)
    {
        if (!m_bCheckRotateAnim)
        {
            return;
        }
        string strAnim = ANIM_NAME[(int)state] + (bNoVehicle ? "_novehicle" : "");
        animation[strAnim].speed = arrAnimSpeed[(int)state];
        animation.CrossFade(strAnim, 0.2f);
    }

    public void PlayIdle()
    {
        animation.Play("idle");
    }

    public void PlayRunIdle()
    {
        SetCurPlayAnim(EuAnimationType.anim_run_idle);
    }

    public void PlayTripAnim()
    {
        SetCurPlayAnim(EuAnimationType.anim_trip);
    }

    public void PlayCherry()
    {
        animation.CrossFade("cheer", 0.2f);
    }

    public bool IsPlaySwimAnim()
    {
        return animation.IsPlaying(ANIM_NAME[(int)EuAnimationType.anim_swim]);
    }

    /// <summary>The sit clip's play time, after which the rider sits still.</summary>
    public float GetSitAnimLength()
    {
        AnimationState state = animation[ANIM_NAME[(int)EuAnimationType.anim_sit]];
        return state.length / Mathf.Abs(state.speed);
    }

    public void ResetEulerAngle()
    {
        transform.localEulerAngles = Vector3.zero;
    }

    public void AddOrnamentToRoler(GameObject ornament, Vector3 localPos, float scale, Vector3 localEuler)
    {
        ornament.transform.parent = m_objRoot.transform;
        ornament.transform.localPosition = localPos;
        ornament.transform.localEulerAngles = localEuler;
        ornament.transform.localScale = Vector3.one * scale;
    }

    /// <summary>The alpaca's two front feet ("root/FrontFootLeft", "root/FrontFootRight") get a frog each.</summary>
    public GameObject[] SetFrontFrog(GameObject[] arrFrog, float scale)
    {
        string[] arrFoot = { "FrontFootLeft", "FrontFootRight" };
        for (int i = 0; i < arrFrog.Length; i++)
        {
            arrFrog[i].transform.parent = m_objRoot.transform.FindChild(arrFoot[i]);
            arrFrog[i].transform.localPosition = Vector3.zero;
            arrFrog[i].transform.localEulerAngles = Vector3.zero;
            arrFrog[i].transform.localScale = Vector3.one * scale;
        }
        return arrFrog;
    }

    public void HideRoler()
    {
        m_oRenderRoler.enabled = false;
    }
}
