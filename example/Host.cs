// The host's part of the Unity player: it builds each scene's root objects, as the Unity scene
// would hold them, and hands the player's taps and keys to the stand-in engine.
using UnityEngine;

public static class Host
{
    public const float FRAME = 1f / 30f;

    public static void RegisterScenes()
    {
        // The start scene holds one object, with StartSceneGameMgr.
        Engine.RegisterScene(CommonData.START_SCENE_NAME, () =>
            new GameObject("StartSceneGameMgr").AddComponent<StartSceneGameMgr>());
    }

    // A tap, as NGUI's camera delivers it to the button under the finger.
    public static bool Tap(string name)
    {
        GameObject obj = Engine.Find(name);
        if (obj == null) return false;
        obj.SendMessage("OnPress", true);
        obj.SendMessage("OnPress", false);
        obj.SendMessage("OnClick");
        return true;
    }

    // A key held for one frame.
    public static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step(FRAME);
        Input.SetKey(key, false);
    }
}
