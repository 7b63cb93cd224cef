using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using ch.zentafen.Flares;
using ch.zentafen.Flares.Persistence;
using ch.zentafen.Flares.Render;
using UnityEngine;
using Xunit;
using RenderMode = ch.zentafen.Flares.RenderMode;

public class FlaresTests : GameTest
{
    // A MainCamera (with a FlareReceiver, which brings its capsule collider) and an emitter
    // whose style holds one element of each type: dirt, ghost, glow, starburst.
    static Camera Cam(string name, Vector3 pos, bool receiver = true)
    {
        // The MainCamera tag lets the emitter fall back to this camera when none is assigned; the
        // missing-camera test depends on creating no camera at all.
        var go = new GameObject(name) { tag = "MainCamera" };
        go.transform.position = pos;
        if (receiver) go.AddComponent<FlareReceiver>();
        return go.AddComponent<Camera>();
    }

    static EasyFlares Emitter(Vector3 pos)
    {
        var go = new GameObject("Sun");
        go.transform.position = pos;
        var style = ScriptableObject.CreateInstance<FlareStyle>();
        style.FlareElements = new List<LensFlareBase> { new LensDirt(), new LensGhostProcedural(), new LensGlow(), new LensStarburst() };
        var e = go.AddComponent<EasyFlares>();
        e.Style = style;
        return e;
    }

    /// <summary>
    /// flareRenderers is private, so it is read by field name; the style tests count and type-check
    /// its entries.
    /// </summary>
    static List<IFlareRenderer> Renderers(EasyFlares e) => MainScene.Get<List<IFlareRenderer>>(e, "flareRenderers");

    static BoxCollider Wall(float size)
    {
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        // At z = 5 the wall sits halfway between a camera at the origin and an emitter at z = 10,
        // so its size decides how many of the occlusion rays it blocks.
        wall.transform.position = new Vector3(0, 0, 5);
        wall.size = Vector3.one * size;
        return wall;
    }

    [Fact]
    public void EmitterStateFollowsTheStandardMultiAndVrCameras()
    {
        Cam("Main", Vector3.zero);
        var e = Emitter(new Vector3(0, 0, 10));
        Host.Frame();
        // An emitter straight ahead at depth 10 lands at the viewport centre, and (540, 960) being
        // that centre means the host screen is 1080 × 1920.
        Assert.Equal((new Vector2(0.5f, 0.5f), new Vector2(540, 960), 10f), (e.ViewportPosition, e.ScreenPosition, e.Distance));
        Assert.True(e.IsInFront && e.IsVisible);
        // At x = 20 and depth 10 the emitter is outside the view but still in front of the camera,
        // so IsInFront and IsVisible come apart.
        e.transform.position = new Vector3(20, 0, 10);
        Host.Frame();
        Assert.True(e.IsInFront && !e.IsVisible);
        e.transform.position = new Vector3(0, 0, -10);
        Host.Frame();
        Assert.False(e.IsInFront);
        // In MultiCamera mode the disabled camera is listed first; it is expected to be passed
        // over, so Near, 5 units from the emitter, becomes RenderCamera with Distance 5.
        var off = Cam("Off", new Vector3(0, 0, -90));
        off.enabled = false;
        var near = Cam("Near", new Vector3(0, 0, 5));
        e.transform.position = new Vector3(0, 0, 10);
        e.CameraMode = RenderMode.MultiCamera;
        e.RenderCameras = new List<Camera> { off, near };
        Host.Frame();
        Assert.Equal((near, 5f), (e.RenderCamera, e.Distance));
        e.CameraMode = RenderMode.VR;
        e.SecondaryRenderCamera = Cam("Right", Vector3.right);
        Host.Frame();
        Assert.Equal(0.5f, e.ViewportPosition.x);
        // The right camera sits 1 unit right, so the emitter is 1 unit to its left. With a 60°
        // vertical field of view at depth 10, the half-height is tan 30° × 10 ≈ 5.77 and the
        // half-width is that × 1080/1920 ≈ 3.25. A 1-unit offset therefore shifts viewport x by
        // 0.5 / 3.25 ≈ 0.154 from the centre, to about 0.346.
        Assert.Equal(0.5f - 0.5f / (Mathf.Tan(30 * Mathf.Deg2Rad) * 10 * 0.5625f), e.SecondaryViewportPosition.x, 4);
    }

    [Fact]
    public void EachOcclusionRayBlockedBeforeTheCameraLowersTheFactor()
    {
        Cam("Main", Vector3.zero);
        var e = Emitter(new Vector3(0, 0, 10));
        Host.Frame();
        // With nothing in the way every ray reaches the camera, giving a factor of 1.
        Assert.Equal((1f, false), (e.OcclusionFactor, e.IsOccluded));
        Wall(0.05f);
        // A wall only 0.05 across blocks part of the rays: Simple drops to 0, Accurate keeps 0.75,
        // Realistic keeps 0.5, and None ignores the wall. IsOccluded is expected only where the
        // factor reaches 0.
        foreach (var (mode, factor) in new[] { (OcclusionMode.Simple, 0f), (OcclusionMode.Accurate, 0.75f), (OcclusionMode.Realistic, 0.5f), (OcclusionMode.None, 1f) })
        {
            e.OcclusionMode = mode;
            Host.Frame();
            Assert.Equal((mode, factor, factor == 0), (mode, e.OcclusionFactor, e.IsOccluded));
        }
    }

    [Fact]
    public void EachElementDrawsThroughItsRendererAndSoloElementsDrawAlone()
    {
        Cam("Main", Vector3.zero);
        var e = Emitter(new Vector3(2, 1, 20));
        Host.Frame();
        // Dirt, glow and starburst draw on a rectangle at the camera position plus 0.5 forward.
        // The ghost draws on a six-sided polygon, offset from the centre opposite to the emitter's
        // (2, 1) offset. All four carry alpha 0.1 on this first frame.
        Assert.Equal(new[] {
            "DrawMesh RectangleFlare cam=Main shader=Easy Flares/Dirt pos=(0, 0, 0.5) tint=0.1",
            "DrawMesh PolygonFlare_N_6 cam=Main shader=Easy Flares/Ghost pos=(-0.03, -0.01, 0.5) tint=0.1",
            "DrawMesh RectangleFlare cam=Main shader=Easy Flares/Glow pos=(0, 0, 0.5) tint=0.1",
            "DrawMesh RectangleFlare cam=Main shader=Easy Flares/Starburst pos=(0, 0, 0.5) tint=0.1" }, Host.DrawLog);
        e.CameraMode = RenderMode.VR;
        e.SecondaryRenderCamera = Cam("Right", Vector3.right);
        Host.Frame();
        // The right eye's draw sits at its own camera, (1, 0, 0.5), and carries 0.19, the alpha
        // after a second frame of fading up.
        Assert.Contains("DrawMesh RectangleFlare cam=Right shader=Easy Flares/Dirt pos=(1, 0, 0.5) tint=0.19", Host.DrawLog);
        e.Style.FlareElements[2].isSolo = true;
        Host.DrawLog.Clear();
        Host.Frame();
        // Once an element is solo, only it draws, once per camera, so the log keeps just the two
        // glow lines.
        Assert.Equal(new[] { "Main shader=Easy Flares/Glow", "Right shader=Easy Flares/Glow" }, Host.DrawLog.ConvertAll(l => l.Split(" cam=")[1].Split(" pos")[0]));
    }

    [Fact]
    public void TintAlphaFollowsFalloffsOcclusionLimitsOpacityAndFade()
    {
        Cam("Main", Vector3.zero);
        var e = Emitter(new Vector3(0, 0, 10));
        float Alpha()
        {
            // Clearing before each frame makes Find see only this frame's glow line; a missing
            // line means the glow was not drawn and counts as alpha 0.
            Host.DrawLog.Clear();
            Host.Frame();
            var line = Host.DrawLog.Find(l => l.Contains("Glow"));
            return line == null ? 0 : float.Parse(line.Split("tint=")[1], CultureInfo.InvariantCulture);
        }
        Assert.Equal(0.1f, Alpha(), 4);
        // With SmoothFade on, the alpha moves a tenth of the way toward 1 each frame: 0.1 on the
        // first frame, then 0.1 + 0.9 × 0.1 = 0.19.
        Assert.Equal(0.19f, Alpha(), 4);
        var glow = e.Style.FlareElements[2];
        e.SmoothFade = false;
        e.Opacity = 0.5f;
        glow.intensityFalloff = Falloff.Linear;
        glow.FalloffHorizontal = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        // With fading off, the base 0.1 is halved by Opacity 0.5 and halved again by the linear
        // falloff read at the viewport centre, giving 0.025.
        Assert.Equal(0.5f * 0.1f * 0.5f, Alpha(), 4);
        glow.limitIntensity = true;
        glow.minIntensity = 0.3f;
        // The 0.3 minimum intensity replaces the smaller product, and the 0.5 opacity then halves
        // it to 0.15.
        Assert.Equal(0.15f, Alpha(), 4);
        // A 1-unit wall blocks every ray, and a fully occluded glow is not drawn at all.
        Wall(1);
        Assert.Equal(0f, Alpha());
        Assert.DoesNotContain(Host.DrawLog, l => l.Contains("Glow"));
        glow.UseOcclusion = false;
        // With UseOcclusion off the glow ignores the wall and draws at 0.15 again.
        Assert.Equal(0.15f, Alpha(), 4);
    }

    [Fact]
    public void NewStyleAndEditedStyleRebuildTheRenderers()
    {
        Cam("Main", Vector3.zero);
        var e = Emitter(new Vector3(0, 0, 10));
        var old = e.Style;
        var style = ScriptableObject.CreateInstance<FlareStyle>();
        style.FlareElements.Add(new LensGlow());
        // Assigning a new Style replaces the renderers at once, one renderer per element, of the
        // matching renderer type.
        e.Style = style;
        Assert.IsType<LensGlowRenderer>(Assert.Single(Renderers(e)));
        var edited = typeof(FlareStyle).GetMethod("OnValidate", BindingFlags.NonPublic | BindingFlags.Instance);
        style.FlareElements.Add(new LensDirt());
        // OnValidate is private, so it is invoked by reflection. On the assigned style it rebuilds
        // the renderers to two. Emptying and validating the old, unassigned style leaves the
        // emitter's renderers unchanged.
        edited.Invoke(style, null);
        old.FlareElements.Clear();
        edited.Invoke(old, null);
        Assert.Equal(2, Renderers(e).Count);
        Host.Frame();
        // Draws follow the style's element order, Glow before Dirt.
        Assert.Equal(new[] { "Glow", "Dirt" }, Host.DrawLog.ConvertAll(l => l.Split("Easy Flares/")[1].Split(' ')[0]));
    }

    [Fact]
    public void ReceiverRegistersCamerasAndTheEmitterReportsAMissingCameraOrReceiver()
    {
        var e = Emitter(new Vector3(0, 0, 10));
        // Creating the emitter with no camera logs the missing-camera error at once; the first
        // frame then reports the camera as invalid.
        Assert.Contains("Error: Easy Flares: The camera has not been set and there is no main camera in the scene. Please specifiy a main camera or assign one in the inspector.", Host.Log);
        Host.Frame();
        Assert.Contains("Error: Easy Flares: The current camera is invalid.", Host.Log);
        e.enabled = false;
        // A receiver on an object without a camera logs an error and stays out of Receivers, which
        // ends up holding only the camera's receiver.
        new GameObject("Box").AddComponent<FlareReceiver>();
        var cam = Cam("Main", Vector3.zero);
        Host.Frame();
        Assert.Equal(cam.GetComponent<FlareReceiver>(), Assert.Single(FlareReceiver.Receivers));
        Assert.Contains("Error: The flare receiver component can oly be attached to a camera. Please remove the component from the selected object.", Host.Log);
        // Assigning a camera that has no receiver and re-enabling the emitter logs the
        // missing-receiver error.
        e.RenderCamera = Cam("Bare", Vector3.zero, false);
        e.enabled = true;
        Assert.Contains("Error: Easy Flares: The camera has no receiver component attached. Please add one: 'Component > nu > Easy Flares > Receiver'", Host.Log);
    }

    [Fact]
    public void ColoursConvertToGammaInLinearSpaceOnly()
    {
        // g is the sRGB-style encoding of 0.5 with exponent 1/2.2, and the two conversions are
        // expected to invert each other.
        float g = 1.055f * Mathf.Pow(0.5f, 1 / 2.2f) - 0.055f;
        Assert.Equal(g, RenderUtil.LinearToGamma(0.5f), 5);
        Assert.Equal(0.5f, RenderUtil.GammaToLinear(g), 5);
        // Small values take the linear segment: 0.002 × 12.92 = 0.02584, and back again.
        Assert.Equal(0.02584f, RenderUtil.LinearToGamma(0.002f), 6);
        Assert.Equal(0.002f, RenderUtil.GammaToLinear(0.02584f), 6);
        var block = new MaterialPropertyBlock();
        // In gamma space the AL setters store values unchanged. In linear space the colour
        // channels and the float are converted to gamma, so 0.5 becomes g, while alpha stays 0.5.
        foreach (var (space, v) in new[] { (ColorSpace.Gamma, 0.5f), (ColorSpace.Linear, g) })
        {
            QualitySettings.activeColorSpace = space;
            block.SetColorAL("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
            block.SetFloatAL("_Intensity", 0.5f);
            Assert.Equal((new Color(v, v, v, 0.5f), v), (block.GetColor("_TintColor"), block.GetFloat("_Intensity")));
        }
    }

    [Fact]
    public void DebugModeDrawsOcclusionSamplesAndFrustumLines()
    {
        Cam("Main", Vector3.zero);
        var e = Emitter(new Vector3(0, 0, 10));
        Host.Frame();
        Host.DrawLog.Clear();
        // Outside debug mode the gizmo pass draws only the emitter's icon, at its position.
        e.OnDrawGizmos();
        Assert.Equal("Gizmos.DrawIcon (0, 0, 10) easy_flares_icon.png", Assert.Single(Host.DrawLog));
        e.DebugMode = true;
        e.OnDrawGizmos();
        // Debug mode adds 4 + 2 spheres and 4 + 12 lines, the counts this test expects.
        Assert.Equal(4 + 2, Host.DrawLog.FindAll(l => l.StartsWith("Gizmos.DrawSphere")).Count);
        Assert.Equal(4 + 12, Host.DrawLog.FindAll(l => l.StartsWith("Debug.DrawLine")).Count);
        Assert.Contains("Gizmos.DrawSphere (0, 0, 10) r=0.03 color=(1, 1, 1, 1)", Host.DrawLog);
        Assert.Contains("Gizmos.DrawSphere (0.25, 0, 10) r=0.03 color=(1, 1, 1, 1)", Host.DrawLog); // at OcculsionRadius
        // The red line runs from the emitter to the camera at the origin.
        Assert.Contains("Debug.DrawLine (0, 0, 10) -> (0, 0, 0) color=(1, 0, 0, 1) 0.2s", Host.DrawLog);
        // The 5.77 is tan 30° × 10: the top edge of a 60° field of view at the emitter's depth of
        // 10.
        Assert.Contains("Debug.DrawLine (0, 0, 10) -> (0, 5.77, 10) color=(0, 1, 1, 1) 0.1s", Host.DrawLog);
    }
}
