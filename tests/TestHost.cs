// Every test starts as a new player on a fresh engine: the game's statics are set back to their
// first values, and the scenes are registered as the example registers them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    // Each static field's first value, read before any test ran.
    static List<KeyValuePair<FieldInfo, object>> g_listFirstValues;

    protected GameTest()
    {
        Engine.Reset();
        if (g_listFirstValues == null)
        {
            g_listFirstValues = new List<KeyValuePair<FieldInfo, object>>();
            List<Type> types = new List<Type>(typeof(StartSceneGameMgr).Assembly.GetTypes()) { typeof(Platform) };
            foreach (Type t in types)
                if (!t.IsGenericTypeDefinition)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly) g_listFirstValues.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
        }
        foreach (var kv in g_listFirstValues) kv.Key.SetValue(null, kv.Value);
        Host.RegisterScenes();
    }

    protected static void Run(float seconds) { Engine.Run(seconds, Host.FRAME); }

    protected static T Screen<T>() where T : Component
    {
        GameObject root = GameObject.Find(CommonData.UI_ROOT_NAME);
        return root == null ? null : root.GetComponentInChildren<T>();
    }
}
