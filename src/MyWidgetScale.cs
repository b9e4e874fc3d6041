/*
 * Stretches this object's x scale so UI widgets fit the screen's aspect ratio. The screen size it
 * uses is captured once, by the first instance's Awake.
 */
using UnityEngine;

public class MyWidgetScale: MonoBehaviour {	

    private static int g_iScreenWidth;
    private static int g_iScreenHeight;
    /// <summary>
    /// Static, so every later instance reuses the first captured width and height.
    /// </summary>
    private static bool g_bInit = true;

    void Awake() {
        if (g_bInit) {
            g_iScreenHeight = Screen.height;
            g_iScreenWidth = Screen.width;
            g_bInit = false;
        }
        AdjustWidgetScale();
    }

    private void AdjustWidgetScale() {
        // 根据分辨率自适应调整宽度
        int iHeight = g_iScreenHeight;
        int iWidth = g_iScreenWidth;

        if (ShiftSceneMgr.g_bVRMode) {
            if (iWidth > iHeight) {
                int t = iWidth;
                iWidth = iHeight;
                iHeight = t;
            }

            // In VR mode the long side over the short side is compared with 1600/960. A 1920x1080
            // screen gives 1.778 / 1.667, a scale of about 1.07.
            float fStandardRatio = 1600 / 960f;         // 5:3
            float fScreenRatio = iHeight / (float)iWidth;
            float fNewScale = fScreenRatio / fStandardRatio;
            transform.localScale = new Vector3(fNewScale, 1, 1);
        }        
        else {
            if (iWidth < iHeight) {
                int t = iWidth;
                iWidth = iHeight;
                iHeight = t;
            }
            
            float fStandardRatio = 0.6f;         // 3:5
            // Outside VR the stored width over height is compared with 0.6. A 1280x800 screen
            // gives 1.6 / 0.6, a scale of about 2.67.
            float fScreenRatio = g_iScreenWidth / (float)g_iScreenHeight;
            float fNewScale = fScreenRatio / fStandardRatio;
			g_bInit = false;
			
            transform.localScale = new Vector3(fNewScale, 1, 1);
        }
    }
}
