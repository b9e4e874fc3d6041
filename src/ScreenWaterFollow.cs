/*
 * Draws one water splash texture over the screen with OnGUI and slides it down at a rising speed
 * while it grows. Once it has passed the bottom edge it resets, deactivates its object and stops
 * the debuff sound.
 */
using System;
using UnityEngine;

/// <summary>
/// 控制单个飞溅的逻辑
/// </summary>
public class ScreenWaterFollow : MonoBehaviour
{
    public float slideSpeed = 0.6f;

    /// <summary>
    /// Field initializers read Screen when the object is created; because both widths are equal,
    /// every splash starts as wide as the screen.
    /// </summary>
    private float minScreenWidth = Screen.width * 1.0f;
    private float maxScreenWidth = Screen.width * 1.0f;
    private float minScreenHeight = Screen.height * 0.50f;
    private float maxScreenHeight = Screen.height * 0.9f;
    public Texture2D splatTextures;
    private float hei;
    private float wid;
    private float xPos;
    private float yPos;


    private bool bEndSlide = false;


    // 根据分辨率自动计算GUI坐标变换矩阵
	private float scaleY = Screen.height / 800f;
	private float scaleX = Screen.width / 480f;	

    public void Update()
    {
        // slideSpeed gains 1 per second and is added to yPos once per frame, so the fall speeds
        // up.
        slideSpeed += Time.deltaTime;
        yPos += slideSpeed;

        // Width and height each grow by 3 units per second.
        hei += 3*Time.deltaTime;
        wid += 3*Time.deltaTime;

        if (yPos > Screen.height)
        {            
            Reset();
            gameObject.active = false;

			GameMgr.Instance.StopAudio(EuAudioType.eu_debuff);
        }
    }     

	public void OnGUI(){
		// The GUI matrix is reset for each OnGUI call, so it is set on every call; never in VR mode.
		if (!ShiftSceneMgr.g_bVRMode) {
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (scaleX, scaleY, 1));
		}
		
		GUI.DrawTexture(new Rect(xPos, yPos, wid, hei), splatTextures, ScaleMode.ScaleToFit);

	}
    
    public void Start()
    {
        Reset();
    }

    public void Reset() {
        // A new splash starts at 0.3 to 0.4 units per frame, 0 to 10% in from the left, 30 to 70%
        // down the screen, and 50 to 90% of the screen high.
        slideSpeed = UnityEngine.Random.Range(0.3f, 0.4f);
        wid = UnityEngine.Random.Range(minScreenWidth, maxScreenWidth);
        hei = UnityEngine.Random.Range(minScreenHeight, maxScreenHeight);
        xPos = Screen.width * UnityEngine.Random.Range(0f, 0.1f);
        yPos = Screen.height * UnityEngine.Random.Range(0.3f, 0.7f);
    }    
}
