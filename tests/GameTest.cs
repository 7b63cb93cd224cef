// The tests' one helper: each test starts from fresh statics (as Unity's domain reload on
// entering play mode) and a cleared host; Boot() loads the example's main scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time (see the assembly attribute) because each one rewrites the same statics.
/// </summary>
public abstract class GameTest
{
    // Every static of the scripts as it was before the first test (their static collections start empty).
    static readonly Dictionary<FieldInfo, object> initial = Snapshot();

    /// <summary>
    /// Consts and readonly fields are skipped because SetValue cannot reset them. Open generic
    /// types are skipped because their statics cannot be read.
    /// </summary>
    static Dictionary<FieldInfo, object> Snapshot()
    {
        var values = new Dictionary<FieldInfo, object>();
        foreach (var t in typeof(MainCtrl).Assembly.GetTypes())
            if (!t.ContainsGenericParameters)
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) values[f] = f.GetValue(null);
        return values;
    }

    protected GameTest()
    {
        foreach (var (f, v) in initial)
            f.SetValue(null, v is Array a ? a.Clone() : v is ICollection ? Activator.CreateInstance(v.GetType()) : v);
        Host.Reset();
    }

    // The main scene, woken and one frame played: level nowLv is loaded, the menu closed.
    protected static void Boot()
    {
        MainScene.Build();
        MainScene.Activate();
    }

    // Opens the menu, goes, and plays until the food hangs ready to aim.
    protected static void Play()
    {
        LvChoose._self.OnBtnMore();
        LvChoose._self.OnGoLevel();
        Host.Run(1.2f);
    }

    // An inactive object for a level's parts: add components, set fields, then SetActive(true).
    protected static GameObject Part(string name, GameObject parent = null)
    {
        var go = MainScene.Obj(name, parent);
        // Only a root is deactivated. Children stay active and wake with it once the test calls
        // SetActive(true).
        if (parent == null) go.SetActive(false);
        return go;
    }

    // A dropped food resting where it is.
    protected static Rigidbody Rest(SingleFood food)
    {
        var rb = food.baseRigi;
        // Kinematic with zero velocity, so physics no longer moves it.
        rb.isKinematic = true;
        rb.velocity = Vector3.zero;
        return rb;
    }

    // A food-like body: on layer 9 (or another), with a box collider and a rigidbody, at (x, y).
    protected static Rigidbody Food(float x = 0, float y = 0, int layer = 9)
    {
        var f = new GameObject("food") { layer = layer };
        f.AddComponent<BoxCollider>();
        f.transform.position = new Vector3(x, y, 0);
        return f.AddComponent<Rigidbody>();
    }

    // The physics message the host sends: a Collision for OnCollision*, the collider for OnTrigger*.
    protected static void Send(UnityEngine.Object to, string msg, UnityEngine.Object by)
    {
        GameObject t = to as GameObject ?? ((Component)to).gameObject, b = by as GameObject ?? ((Component)by).gameObject;
        // The third letter tells the kinds apart: 'C' in "OnCollisionEnter", 'T' in
        // "OnTriggerEnter".
        t.SendMessage(msg, msg[2] == 'C' ? new Collision(b) : b.GetComponent<Collider>());
    }

    protected static void Near(Vector3 want, Vector3 got, float d = 0.001f) => Assert.True((want - got).magnitude < d, $"{want} != {got}");

    /// <summary>
    /// A win shows as the LvTimes analytics line that GameWin logs.
    /// </summary>
    protected static bool Won => Host.Log.Exists(l => l.StartsWith("[GoogleFirebase] AnalyticsLvTimes"));
}
