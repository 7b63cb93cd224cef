// The host's part: builds in code what the main scene and the prefabs would hold, as blank
// placeholders with the components and fields the scripts use. The tests reuse it.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public static class MainScene
{
    /// <summary>
    /// Set by Build to the inactive "Main" object that all scene placeholders hang under, so
    /// Activate wakes the scene with one call.
    /// </summary>
    public static GameObject Root;

    // A new object under parent (an asset's children become assets too).
    public static GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale as set, not its world
        // ones.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Returns the new component, not the object; callers that need the child object take
    /// .gameObject from it, as btn_bg does.
    /// </summary>
    public static T Add<T>(string name, GameObject parent) where T : Component => Obj(name, parent).AddComponent<T>();

    // Sets a serialized field, private ones too, as the inspector would.
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    /// <summary>
    /// Uses the same lookup as Set: private fields of a base class are not found, and an unknown
    /// name makes GetField return null, so the call throws NullReferenceException. The cast unboxes
    /// without converting, so reading an int field as float throws InvalidCastException.
    /// </summary>
    public static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

    // Builds the main scene inactive; Activate() wakes it as loading the scene would.
    public static void Build()
    {
        Host.Reset();
        Root = Obj("Main");
        // Deactivated before any child exists, so every script added below is inactive in
        // hierarchy while its fields are filled in.
        Root.SetActive(false);

        var cam = Obj("Main Camera", Root);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>().orthographic = true;
        cam.AddComponent<GameCameraSet>();
        cam.AddComponent<Volume>().profile.Add<Bloom>();
        cam.AddComponent<PostProcessingCtr>();

        var plane = Obj("hitPlane", Root);
        plane.layer = LayerMask.NameToLayer("hitPlane");
        // The box stays at the origin and is 0.1 deep, so its near face lies at z = -0.05, about
        // ten units in front of the camera at z = -10.
        plane.AddComponent<BoxCollider>().size = new Vector3(100, 100, 0.1f);

        var aim = Obj("AimThrow", Root);
        var movePoint = Add<Rigidbody>("movePoint", aim);
        movePoint.isKinematic = true;
        aim.AddComponent<AimThrow>().movePoint = movePoint;

        var main = Obj("MainCtrl", Root);
        var mainCtrl = main.AddComponent<MainCtrl>();
        mainCtrl.ToHide = Obj("ToHide", main);
        mainCtrl.chopstickFront = Obj("chopstickFront", main);
        mainCtrl.chopstickBack = Obj("chopstickBack", main);
        mainCtrl.disapearVFX = Obj("disapearVFX", main);
        Obj("LvInfo", Root).AddComponent<LvInfo>();

        var menu = Obj("LvChoose", Root);
        var choose = menu.AddComponent<LvChoose>();
        choose.lvNum = Add<TMP_Text>("lvNum", menu);
        choose.lvTitle = Add<Text>("lvTitle", menu);
        choose.star_count = Add<TMP_Text>("star_count", menu);
        // Each name is both the child's name and the field it fills, set through reflection
        // because the field may be private.
        foreach (var f in new[] { "btn_music_on", "btn_music_off", "btn_vib_on", "btn_vib_off", "btn_last", "btn_next", "btn_ad", "btn_more", "star_icon" })
            Set(choose, f, Obj(f, menu));
        Set(choose, "btn_bg", Add<Image>("btn_bg", menu).gameObject);
        choose.btn_ad_hint = Add<Image>("btn_ad_hint", menu).gameObject;

        var complete = Obj("LvComplete", Root);
        // Two AudioSources on one object: GetComponents<AudioSource>() returns both in the order
        // added, and GetComponent returns only the first.
        complete.AddComponent<AudioSource>();
        complete.AddComponent<AudioSource>();
        var lvComplete = complete.AddComponent<LvComplete>();
        lvComplete.screenShot = Add<MeshRenderer>("screenShot", complete).gameObject;
        lvComplete.screenShot_bg = Obj("screenShot_bg", complete);
        lvComplete.btn_Canvas = Obj("btn_Canvas", complete);
        lvComplete.vfx_white = Add<Image>("vfx_white", complete).gameObject;
        lvComplete.titleCanvas = Obj("titleCanvas", complete);
        lvComplete.lvTitle = Add<Text>("lvTitle", lvComplete.titleCanvas);

        var star = Obj("GetStar", Root);
        var getStar = star.AddComponent<GetStar>();
        Set(getStar, "BG", Add<SpriteRenderer>("BG", star));
        foreach (var f in new[] { "Star", "StarC", "StarPiece", "StarPieceIcon" })
            Set(getStar, f, Obj(f, star));
        foreach (var f in new[] { "StarBurst", "StarPuff", "StartCountVFX", "StarStarterVFX" })
            Set(getStar, f, Add<ParticleSystem>(f, star));
        foreach (var f in new[] { "starSFX", "starSFXend" })
            Set(getStar, f, Add<AudioSource>(f, star));

        Obj("StartPage", Root).AddComponent<StartPage>();

        foreach (var name in MainCtrl.FoodNameA)
            Food(name);
        // Levels count from 1 up to totalLv inclusive: a totalLv of 3 registers Lv1, Lv2 and Lv3,
        // and a totalLv of 0 registers none.
        for (int i = 1; i <= LvInfo.totalLv; i++)
            Level("Lv" + i);
    }

    public static void Activate()
    {
        Root.SetActive(true);
        Host.Frame();
    }

    // Prefabs/Foods/<name>: root with SingleFood, body on layer 9 hung by a CharacterJoint.
    static void Food(string name)
    {
        // Made with no parent, so the prefab stays outside Root and Activate does not wake it; it
        // is registered under Prefabs/Foods/ plus its name.
        var root = new GameObject(name);
        Resources.Add("Prefabs/Foods/" + name, root);
        root.tag = name;
        var body = Obj("base", root);
        body.layer = 9;
        body.AddComponent<Rigidbody>();
        body.AddComponent<CharacterJoint>();
        body.AddComponent<BoxCollider>();
        body.AddComponent<SkinnedMeshRenderer>();
        // _base is the physics child, not the root, so moving the food through _base moves the
        // object that carries the Rigidbody.
        root.AddComponent<SingleFood>()._base = body;
    }

    // Prefabs/Lv/LvN: a blank level with its LevelSettings.
    public static GameObject Level(string name)
    {
        var root = new GameObject(name);
        Resources.Add("Prefabs/Lv/" + name, root);
        root.AddComponent<LevelSettings>();
        // Returns the root, unlike Food, so a caller can add objects to a level after registering
        // it.
        return root;
    }
}
