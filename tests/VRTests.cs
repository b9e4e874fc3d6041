using UnityEngine;
using Xunit;

// VR mode, tap by tap: the first UI's VR button, the hint, the run and its result.
public class VRTests : GameTest
{
    [Fact]
    public void VRRunStartsOnTheTapFollowsWithTheHeadCameraAndItsResultLeadsBackToTheFirstUI()
    {
        PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish);
        // A normal level chosen before must not be the VR level's track.
        SelectLevelUI.SelectLevel(40);
        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(2f);
        Assert.True(Host.Tap("BtnVRPlay"));
        Run(0.1f);
        Assert.True(Host.Tap("BtnBack"));
        Run(0.1f);
        Assert.Null(Engine.Find("VRNoSupportHintUI"));
        Assert.Equal(EuUIType.enum_first_ui, UIMgr.Instance.m_euTopUI);
        Assert.True(Host.Tap("BtnVRPlay"));
        Run(0.1f);
        Assert.True(Host.Tap("BtnEnter"));
        Run(0.1f);
        Assert.Equal(CommonData.GAME_SCENE_NAME, Application.loadedLevelName);
        Assert.Equal(EuSceneType.eu_scene_forest, GameMgr.g_euSceneType);
        Assert.NotNull(GameObject.Find("PipeRoot2_1"));

        // The rider waits for the start tap.
        Player player = Player.GetInstance();
        Vector3 vtStand = player.transform.position;
        Run(2f);
        Assert.Equal(vtStand, player.transform.position);
        Assert.True(Host.Tap("BtnStart"));
        Run(10f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, GameMgr.Instance.m_euGameState);
        // Without a gyro the camera sits on the rider's head and looks along its forward.
        Transform trsCamera = Camera.main.transform;
        Assert.True(Vector3.Distance(trsCamera.position, player.transform.position + player.transform.up * 0.8f) < 0.1f);
        Assert.True(Vector3.Angle(trsCamera.forward, player.transform.forward) < 1f);

        Run(20f);
        Assert.Equal(player.m_lCurSlideMeters + "m", Engine.Find("txtMeters").GetComponent<UILabel>().text);
        Assert.True(Host.Tap("BtnBack"));
        Run(0.1f);
        Assert.NotNull(FirstUI.Instance);
        Assert.False(ShiftSceneMgr.g_bVRMode);
    }
}
