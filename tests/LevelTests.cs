/*
 * Each test builds one level object with its child parts, wires private fields by name with Set,
 * activates it, and then steps simulated time with Host.Frame or Host.Run. Between steps it sends
 * collision or trigger messages carrying food objects, then asserts on positions, active flags,
 * sounds and win state. Boot and Play run first where a level needs the main controller or a live
 * food, and MainCtrl.ifGaming is set by hand where a level waits for play. Static state such as
 * Seen.All and MainCtrl.nowFood outlives a single call, so Lv49 clears Seen.All before counting
 * clones. MakeNeedle builds the needle rig that Lv39 and Lv42 share.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Xunit;
using static MainScene;

public class LevelTests : GameTest
{
    // Finds the clones a level makes.
    class Seen : MonoBehaviour { public static List<GameObject> All = new(); void Awake() => All.Add(gameObject); }


    [Fact]
    public void Lv4_HeadSwapsWhileTheFoodIsASausage()
    {
        Boot();
        Play();
        var lv = Part("Lv4");
        var a = Part("headA", lv);
        var b = Part("headB", lv);
        var c = lv.AddComponent<Lv4>();
        Set(c, "headA", a);
        Set(c, "headB", b);
        lv.SetActive(true);
        // Both branches are checked in one run: the Sausage pass expects headB shown and headA
        // hidden, and the Egg pass expects the reverse, each after a single frame.
        foreach (var name in new[] { "Sausage", "Egg" })
        {
            // A one-name array pins down which food the following CreateFood call can pick.
            MainCtrl.FoodNameA = new[] { name };
            MainCtrl._self.CreateFood();
            Host.Frame();
            Assert.Equal(name == "Sausage", b.activeSelf);
            Assert.Equal(name != "Sausage", a.activeSelf);
        }
    }

    [Fact]
    public void Lv6_CowColliderFollowsTheAnimation()
    {
        var cow = Part("cowAni");
        cow.transform.position = new Vector3(0, 2, 0);
        var lv = Part("Lv6");
        lv.AddComponent<Rigidbody>().isKinematic = true;
        lv.AddComponent<Lv6>().CowAniGameObj = cow;
        cow.SetActive(true);
        lv.SetActive(true);
        Host.Frame();
        // The level was started from a cow at y 2; moving the cow to (3,5,1) expects the collider
        // to take the new x and z but keep y at 2, giving (3,2,1).
        cow.transform.position = new Vector3(3, 5, 1);
        Host.Frame();
        Assert.Equal(new Vector3(3, 2, 1), lv.transform.position);
    }

    [Fact]
    public void Lv8_ThreeHitsKnockOutBulletsFlingTheFoodAndShowTheStar()
    {
        var lv = Part("Lv8");
        var c = lv.AddComponent<Lv8>();
        var bullets = new[] { Part("b0", lv), Part("b1", lv), Part("b2", lv) };
        var star = Part("star", lv);
        star.SetActive(false);
        var boom = Add<ParticleSystem>("boom", lv);
        Set(c, "boom", boom);
        Set(c, "bulletA", bullets);
        Set(c, "starTrigger", star);
        lv.SetActive(true);
        var food = Food();
        // Each pass waits 1.1 s and then sends two hits in a row; after pass i, bullet i must be
        // gone and the star may show only on the third pass (i == 2).
        for (int i = 0; i < 3; i++)
        {
            Host.Run(1.1f);
            Send(lv, "OnTriggerEnter", food);
            Send(lv, "OnTriggerEnter", food);
            Assert.False(bullets[i].activeSelf);
            Assert.Equal(i == 2, star.activeSelf);
        }
        // After the three passes the food must carry exactly (56, 56, 0) and the boom particles
        // must be playing.
        Assert.Equal(new Vector3(56, 56, 0), food.velocity);
        Assert.True(boom.isPlaying);
    }

    [Fact]
    public void Lv15_HitsSwitchTheTvWithStarOnThirdSwitchOnAndHintsFade()
    {
        var lv = Part("Lv15");
        var sfx = lv.AddComponent<AudioSource>();
        var c = lv.AddComponent<Lv15>();
        c._screenObj = Part("screen", lv);
        c._open = Part("open", lv);
        c._close = Part("close", lv);
        var star = Part("star", lv);
        var hints = new[] { Add<SpriteRenderer>("h1", lv), Add<SpriteRenderer>("h2", lv) };
        Set(c, "hint1", hints[0]);
        Set(c, "hint2", hints[1]);
        Set(c, "_star", star);
        lv.SetActive(true);
        MainCtrl.ifGaming = true;
        Host.Frame();
        // Before any hit, neither the sound nor the star may be active.
        Assert.False(sfx.isPlaying || star.activeSelf);
        // Five passes of two hits plus 1.1 s each. Odd passes expect the open state with screen
        // y-scale 1, and even passes the closed state with y-scale 0. So passes 1, 3 and 5 are
        // switch-ons, and the star is expected on pass 5, the third of them.
        for (int i = 1; i <= 5; i++)
        {
            Send(lv, "OnCollisionEnter", Food());
            Send(lv, "OnCollisionEnter", Food());
            Host.Run(1.1f);
            Assert.Equal(i % 2 == 1, c._open.activeSelf);
            Assert.Equal(i % 2 == 0, c._close.activeSelf);
            Assert.Equal(i % 2, c._screenObj.transform.localScale.y, 0.01f);
            Assert.Equal(i == 5, star.activeSelf);
        }
        Assert.True(sfx.isPlaying);
        // After twelve more seconds hint1 must be fully faded to alpha 0, while hint2 sits between
        // 0.5 and 0.75.
        Host.Run(12);
        Assert.Equal(0, hints[0].color.a);
        Assert.InRange(hints[1].color.a, 0.5f, 0.75f);
    }

    [Fact]
    public void Lv27_DayAndNightMoveSunMoonBloomSkyCityAndPerson()
    {
        var lv = Part("Lv27");
        // The Bloom override is added up front so its intensity can be read back through TryGet at
        // the end.
        lv.AddComponent<Volume>().profile.Add<Bloom>();
        var c = lv.AddComponent<Lv27>();
        c.city_L = Part("L", lv);
        c.city_R = Part("R", lv);
        c.city_s = Part("s", lv);
        c.sun = Part("sun", lv);
        c.moon = Part("moon", lv);
        (c.ren = Add<Rigidbody>("ren", lv)).isKinematic = true;
        c.skyShader = new Material(Shader.Find("sky"));
        c.nightSprites = new[] { Add<SpriteRenderer>("night", lv) };
        c.city_L.transform.position = new Vector3(-10, 0, 0);
        c.city_s.transform.position = new Vector3(-28.85f, 0, 0);
        lv.SetActive(true);
        // Two samples of ren, at 0.5 s and at 1.5 s, must differ, so ren is moving; at 1.5 s its x
        // must lie within [-1, 1].
        Host.Run(0.5f);
        float x = c.ren.position.x;
        Host.Run(1);
        Assert.NotEqual(x, c.ren.position.x);
        Assert.InRange(c.ren.position.x, -1, 1);
        Near(new Vector3(-4, -6, 0), c.sun.transform.position);
        Near(new Vector3(4, -6, 0), c.moon.transform.position);
        lv.GetComponent<Volume>().profile.TryGet(out Bloom bloom);
        Assert.Equal(2.5f, bloom.intensity.value, 0.1f);
        // At 1.5 s the expected values are mid-cycle: the _DayTime shader float is 0.5, the night
        // sprite alpha is 0.5 and bloom is 2.5.
        Assert.Equal(0.5f, c.skyShader.GetFloat("_DayTime"), 0.01f);
        Assert.Equal(0.5f, c.nightSprites[0].color.a, 0.01f);
        // city_L starts at -10 and must end near -32.5 + 40.96 = 8.46; city_s starts at -28.85 and
        // must end near 9.5 - 89 * 0.125 = -1.625.
        Assert.Equal(-32.5f + 40.96f, c.city_L.transform.position.x, 0.1f);
        Assert.Equal(9.5f - 89 * 0.125f, c.city_s.transform.position.x, 0.1f);
    }

    [Fact]
    public void Lv31_TextureScrolls()
    {
        var lv = Part("Lv31");
        var img = lv.AddComponent<SpriteRenderer>();
        lv.AddComponent<Lv31>();
        lv.SetActive(true);
        Host.Run(1.5f);
        // An x offset of 1.5 after 1.5 s means the texture scrolls one unit per second.
        Assert.Equal(1.5f, img.material.mainTextureOffset.x, 0.02f);
    }

    [Fact]
    public void Lv34_AlarmRingsAndMLRHitsStopItUntilItFallsWithAStar()
    {
        Boot();
        var clock = Part("clock");
        // The test reads the four sources by index. Index 0 plays on the first hit, index 1 starts
        // 0.2 s later, and index 3 comes with an L hit that also stops index 1. Index 2 is playing
        // 3.1 s after that.
        var sfx = new AudioSource[4];
        for (int i = 0; i < 4; i++) sfx[i] = clock.AddComponent<AudioSource>();
        var lv = clock.AddComponent<Lv34>();
        lv.needle = Part("needle", clock);
        lv.endRigid = Part("end", clock);
        var side = new Dictionary<string, GameObject>();
        foreach (var t in new[] { "M", "L", "R" })
        {
            var k = (side[t] = Part(t)).AddComponent<Lv34_collision>();
            k.myType = t;
            k.lvCtr = lv;
            side[t].SetActive(true);
        }
        clock.SetActive(true);
        MainCtrl.ifGaming = true;
        // 2.9 s of play pass before the first M hit.
        Host.Run(2.9f);
        Send(side["M"], "OnCollisionEnter", Food());
        Assert.True(sfx[0].isPlaying && !sfx[1].isPlaying && !sfx[3].isPlaying);
        Host.Run(0.2f);
        Assert.True(sfx[1].isPlaying);
        Send(side["L"], "OnCollisionEnter", Food());
        Assert.True(sfx[3].isPlaying && !sfx[1].isPlaying);
        Host.Run(3.1f);
        Assert.True(sfx[2].isPlaying);
        // After the L hit and 3.1 s the clock has dropped to y -0.15; an R hit and another 3.1 s
        // take it to -0.5, still without the end state.
        Near(new Vector3(0, -0.15f, 0), clock.transform.position);
        Send(side["R"], "OnCollisionEnter", Food());
        Host.Run(3.1f);
        Near(new Vector3(0, -0.5f, 0), clock.transform.position);
        Assert.False(lv.endRigid.activeSelf || GetStar.ifStarAni);
        // The next M hit ends the level: endRigid shows, the star animation flag is set and sound
        // 2 stops; 1.1 s later the clock is at (1, -4.7, 0).
        Send(side["M"], "OnCollisionEnter", Food());
        Assert.True(lv.endRigid.activeSelf && GetStar.ifStarAni && !sfx[2].isPlaying);
        Host.Run(1.1f);
        Near(new Vector3(1, -4.7f, 0), clock.transform.position);
    }

    [Fact]
    public void Lv35_BallResetsOffScreenAndItsHitWinsAfterOneSecond()
    {
        Boot();
        var lv = Part("Lv35");
        var c = lv.AddComponent<Lv35>();
        var sfx = lv.AddComponent<AudioSource>();
        foreach (var f in new[] { "ballImg", "ballImgHL", "ballImgSD", "ball" })
            Set(c, f, Part(f, lv));
        var ball = c.ball.AddComponent<Rigidbody>();
        lv.SetActive(true);
        Host.Frame();
        // Placing the ball at x 5 must be undone within 0.05 s: it is expected back at x 0, near y
        // 2.5, with upward speed above 8.
        ball.transform.position = new Vector3(5, 0, 0);
        Host.Run(0.05f);
        Assert.Equal(2.5f, ball.position.y, 0.3f);
        Assert.Equal(0, ball.position.x);
        Assert.True(ball.velocity.y > 8);
        // A hit from ordinary food does not count: 1.1 s later there is no win and no sound.
        Send(lv, "OnCollisionEnter", Food());
        Host.Run(1.1f);
        Assert.False(Won || sfx.isPlaying);
        // Two hits from the ball start the sound and hide ballImgSD. The win lands between 0.9 and
        // 1.1 s later, and Assert.Single on the AnalyticsLvTimes log line shows that the second
        // hit adds no second win.
        Send(lv, "OnCollisionEnter", c.ball);
        Send(lv, "OnCollisionEnter", c.ball);
        Assert.True(sfx.isPlaying && !c.ballImgSD.activeSelf);
        Host.Run(0.9f);
        Assert.False(Won);
        Host.Run(0.2f);
        Assert.Single(Host.Log, l => l.StartsWith("[GoogleFirebase] AnalyticsLvTimes"));
    }

    [Fact]
    public void Lv36_HidesWhilePressingOrWhileTheFoodFallsFast()
    {
        Boot();
        Play();
        var lv = Part("Lv36");
        var c = lv.AddComponent<Lv36>();
        c.eyes = Part("eyes", lv);
        c.pushCubePos = Part("pushPos", lv);
        c.pushCubePos.transform.position = new Vector3(1, 2, 3);
        (c.pushCube = Add<Rigidbody>("push", lv)).isKinematic = true;
        lv.SetActive(true);
        // With no press for 1 s the level rests at z 1 with eyes hidden, and the kinematic push
        // cube has moved to pushPos at (1,2,3).
        Host.Run(1);
        Assert.Equal(1, lv.transform.position.z, 0.05f);
        Assert.False(c.eyes.activeSelf);
        Near(c.pushCubePos.transform.position, c.pushCube.position, 0.1f);
        // Holding the button shows the eyes and moves the level to z 2 within 0.5 s.
        Input.SetMouseButton(0, true);
        Host.Run(0.5f);
        Assert.True(c.eyes.activeSelf);
        Assert.Equal(2, lv.transform.position.z, 0.05f);
        // After release the eyes stay shown while the food falls faster than 2 downward; Rest
        // stops the food, and one frame later the eyes hide.
        Input.SetMouseButton(0, false);
        Host.Run(0.5f);
        Assert.True(c.eyes.activeSelf && MainCtrl.nowFood.baseRigi.velocity.y < -2);
        Rest(MainCtrl.nowFood);
        Host.Frame();
        Assert.False(c.eyes.activeSelf);
    }

    /// <summary>
    /// The tip collider is typed "end" and points back at its Needle, and the tip is handed out so
    /// tests can send hits to it; the needle body is kinematic.
    /// </summary>
    static Needle MakeNeedle(string name, GameObject parent, out GameObject tip)
    {
        var go = Part(name, parent);
        go.AddComponent<Rigidbody>().isKinematic = true;
        var needle = go.AddComponent<Needle>();
        needle.needleEnd = Part("end", go);
        var nc = (tip = Part("tip", go)).AddComponent<NeedleCollider>();
        nc._type = "end";
        nc.needleCtr = needle;
        return needle;
    }

    [Fact]
    public void Lv39_ArmDodgesOnTriggerAndFiresWhileItsNeedlePinsAFood()
    {
        var lv = Part("Lv39");
        var c = lv.AddComponent<Lv39>();
        c.fire = Part("fire", lv);
        c.firework = Part("firework", lv);
        MakeNeedle("needle", lv, out var tip);
        lv.SetActive(true);
        // After 1.1 s, a trigger moves the arm to x = ±2.5 within 0.7 s. A second trigger keeps it
        // there 0.4 s later, and a third returns it to 0 after 0.7 s.
        Host.Run(1.1f);
        Send(lv, "OnTriggerEnter", Food());
        Host.Run(0.7f);
        Assert.Equal(2.5f, Mathf.Abs(lv.transform.position.x), 0.01f);
        Send(lv, "OnTriggerEnter", Food());
        Host.Run(0.4f);
        Assert.Equal(2.5f, Mathf.Abs(lv.transform.position.x), 0.01f);
        Send(lv, "OnTriggerEnter", Food());
        Host.Run(0.7f);
        Assert.Equal(0, lv.transform.position.x, 0.01f);
        Assert.False(c.firework.activeSelf);
        // A hit on the needle tip turns the firework on within one frame; until then it is off.
        Send(tip, "OnTriggerEnter", Food());
        Host.Frame();
        Assert.True(c.firework.activeSelf);
    }

    [Fact]
    public void Lv41_SunRisesWhenPlayStarts()
    {
        var lv = Part("Lv41");
        var sky = lv.AddComponent<SpriteRenderer>();
        sky.color = new Color(0, 0, 0, 0);
        var c = lv.AddComponent<Lv41>();
        c.sun = Part("sun", lv);
        lv.SetActive(true);
        // Three seconds before play starts change nothing. After play starts the sky is still
        // transparent at 2.4 s, and by 13.5 s it is white with the sun at y -2.74.
        Host.Run(3);
        MainCtrl.ifGaming = true;
        Host.Run(2.4f);
        Assert.Equal(new Color(0, 0, 0, 0), sky.color);
        Host.Run(11.1f);
        Assert.Equal(Color.white, sky.color);
        Assert.Equal(-2.74f, c.sun.transform.position.y, 0.001f);
    }

    [Fact]
    public void Lv42_HandsApproachAndANeedlePinningFoodClosesThemAndWins()
    {
        Boot();
        MainCtrl.ifGaming = true;
        var lv = Part("Lv42");
        var c = lv.AddComponent<Lv42>();
        c.L_hand = Part("L", lv);
        c.R_hand = Part("R", lv);
        c.sun = Part("sun", lv);
        c.needle1 = MakeNeedle("n1", lv, out _);
        c.needle2 = MakeNeedle("n2", lv, out var tip);
        lv.SetActive(true);
        // After 32 s the right hand must be at (0, 1.26, 0) and the sun at y -2.16.
        Host.Run(32);
        Near(new Vector3(0, 1.26f, 0), c.R_hand.transform.position);
        Assert.Equal(-2.16f, c.sun.transform.position.y, 0.001f);
        // A tip hit starts the closing. 14.9 s later the right hand is at (1.31, 0.26, 0) with no
        // win, and 0.2 s after that the left hand is at (-3, -4.7, -3.33) and the level is won.
        Send(tip, "OnTriggerEnter", Food());
        Host.Run(14.9f);
        Near(new Vector3(1.31f, 0.26f, 0), c.R_hand.transform.position);
        Assert.False(Won);
        Host.Run(0.2f);
        Near(new Vector3(-3, -4.7f, -3.33f), c.L_hand.transform.position);
        Assert.True(Won);
    }

    [Fact]
    public void Lv43_CountsDownOnEachRotationAutoWhenIdleAndWinsAtZero()
    {
        Boot();
        Play();
        var lv = Part("Lv43");
        var tmp = Add<TMP_Text>("tmp", lv);
        lv.AddComponent<Lv43>().tmp = tmp;
        lv.SetActive(true);
        // Turn sets the z rotation and lets one frame see it; Click spreads press and release over
        // two frames.
        void Turn(float z) { lv.transform.localEulerAngles = new Vector3(0, 0, z); Host.Frame(); }
        void Click() { Input.SetMouseButton(0, true); Host.Frame(); Input.SetMouseButton(0, false); Host.Frame(); }
        Host.Run(0.3f);
        // The turns 12, 0, 12 bring the count to 98; a return to 0, 0.3 s of waiting, then 12 and
        // 0 bring it to 97.
        Turn(12); Turn(0); Turn(12);
        Assert.Equal("98", tmp.text);
        Turn(0); Host.Run(0.3f); Turn(12); Turn(0);
        Assert.Equal("97", tmp.text);
        // Twelve idle seconds count down on their own, landing between 90 and 94.
        Host.Run(12);
        int n = int.Parse(tmp.text);
        Assert.InRange(n, 90, 94);
        // A click stops the automatic countdown: one second later the number is unchanged.
        Click();
        Host.Run(1);
        Assert.Equal(n.ToString(), tmp.text);
        Turn(0);
        // Waiting 10 + 0.4·n seconds (n = 92 gives 46.8 s) brings the count to 1. One more turn
        // shows "Yes!", and the win arrives between 0.1 and 0.2 s after that.
        Host.Run(10 + 0.4f * n);
        Assert.Equal("1", tmp.text);
        Turn(12);
        Assert.Equal("Yes!", tmp.text);
        Host.Run(0.1f);
        Assert.False(Won);
        Host.Run(0.1f);
        Assert.True(Won);
    }

    [Fact]
    public void Lv44_KuangClangsOnEachFoodHitOnceTheLastClangHasEnded()
    {
        var lv = Part("Lv44");
        var sfx = lv.AddComponent<AudioSource>();
        // A 0.5 s clip makes the timing checkable: the first hit plays at 0 s and the second
        // arrives at 0.3 s.
        sfx.clip = new AudioClip { length = 0.5f };
        lv.AddComponent<Lv44_kuang>();
        lv.SetActive(true);
        Host.Frame();
        Send(lv, "OnCollisionEnter", Food());
        Assert.True(sfx.isPlaying);
        Host.Run(0.3f);
        Send(lv, "OnCollisionEnter", Food());
        Host.Run(0.3f);
        // Nothing plays at 0.6 s, so the hit at 0.3 s did not restart the clip, which would have
        // run until 0.8 s.
        Assert.False(sfx.isPlaying);
        // A non-food object does not trigger the clang, but a food hit after the clip has ended
        // does.
        Send(lv, "OnCollisionEnter", new GameObject("wall"));
        Assert.False(sfx.isPlaying);
        Send(lv, "OnCollisionEnter", Food());
        Assert.True(sfx.isPlaying);
    }

    [Fact]
    public void Lv45_HatBelowMinus15TakesTheEyeMaskOffAndFreezes()
    {
        var lv = Part("Lv45");
        var c = lv.AddComponent<Lv45>();
        c.eyeMask = Part("mask", lv);
        c.hat = Part("hat", lv);
        var hat = c.hat.AddComponent<Rigidbody>();
        lv.SetActive(true);
        // At 1.5 s the hat is still falling under physics with the mask on. By 2 s the mask is off
        // and the hat is frozen as kinematic between y -15.5 and -15, where it stays.
        Host.Run(1.5f);
        Assert.True(c.eyeMask.activeSelf && !hat.isKinematic);
        Host.Run(0.5f);
        Assert.False(c.eyeMask.activeSelf);
        Assert.True(hat.isKinematic);
        float y = hat.position.y;
        Assert.InRange(y, -15.5f, -15);
        Host.Run(1);
        Assert.Equal(y, hat.position.y);
    }

    [Fact]
    public void Lv47_AHitSpawnsAFishEveryFiveSecondsThatFloatsAndGoesOnLeaving()
    {
        var lv = Part("Lv47");
        var c = lv.AddComponent<Lv47>();
        // Each fish prefab is registered in Resources under "Fish/" plus its name, with gravity
        // off, so the level can load and clone it.
        GameObject Fish(string n)
        {
            var f = new GameObject(n);
            Resources.Add("Fish/" + n, f);
            f.AddComponent<Rigidbody>().useGravity = false;
            f.AddComponent<Lv47_f>();
            return f;
        }
        (c._f1, c._f2, c._f3) = (Fish("f1"), Fish("f2"), Fish("f3"));
        c._parent = Part("fishes", lv).transform;
        lv.SetActive(true);
        // After a 5.1 s wait, two hits in a row yield a single child, an f1 clone.
        Host.Run(5.1f);
        Send(lv, "OnCollisionEnter", Food());
        Send(lv, "OnCollisionEnter", Food());
        Assert.Equal(1, c._parent.childCount);
        var fish = c._parent.GetChild(0).GetComponent<Rigidbody>();
        Assert.Equal("f1(Clone)", fish.name);
        Host.Run(1.5f);
        // After 1.5 s the fish's upward speed is 2 + 3 × 1.5 = 6.5 and its scale is between 0.69
        // and 0.86.
        Assert.Equal(2 + 3 * 1.5f, fish.velocity.y, 0.1f);
        Assert.InRange(fish.transform.localScale.x, 0.69f, 0.86f);
        // 5.1 s after the first spawn, a hit yields an f2 clone.
        Host.Run(3.6f);
        Send(lv, "OnCollisionEnter", Food());
        Assert.Equal("f2(Clone)", c._parent.GetChild(1).name);
        // A trigger exit from the level's collider destroys the first fish, leaving one child.
        fish.SendMessage("OnTriggerExit", lv.GetComponent<Collider>());
        Host.Frame();
        Assert.True(fish == null && c._parent.childCount == 1);
    }

    [Fact]
    public void Lv48_PlaneBobsThenThePinColliderPinsFoodAndThePlaneFliesToTheWin()
    {
        Boot();
        var lv = Part("Lv48");
        // The level starts at x -8, and after 1 s it is bobbing at y -1.
        lv.transform.position = new Vector3(-8, 0, 0);
        var c = lv.AddComponent<Lv48>();
        c.plane = Part("plane", lv);
        c.fixCollider = Part("pin", lv);
        c.fixCollider.transform.localPosition = new Vector3(0, 1, 0);
        c.fixCollider.AddComponent<Rigidbody>().isKinematic = true;
        c.fixCollider.AddComponent<Lv48_fixCollider>();
        lv.SetActive(true);
        Host.Run(1);
        Assert.Equal(-1, lv.transform.position.y, 0.01f);
        Host.Run(0.7f);
        // At 1.7 s the plane is at y -6.59 and the pin collider is still inactive; it turns on by
        // 5.1 s.
        Assert.Equal(-6.59f, c.plane.transform.position.y, 0.01f);
        Assert.False(c.fixCollider.activeSelf);
        Host.Run(3.4f);
        Assert.True(c.fixCollider.activeSelf);
        var food = Food(3, 3);
        var other = Food(3, 3);
        // The first food is pinned by a HingeJoint to the pin's Rigidbody, and the second food
        // gets no joint.
        Send(c.fixCollider, "OnTriggerEnter", food);
        Send(c.fixCollider, "OnTriggerEnter", other);
        Assert.Null(other.GetComponent<HingeJoint>());
        Assert.Equal(c.fixCollider.GetComponent<Rigidbody>(), food.GetComponent<HingeJoint>().connectedBody);
        // 7.9 s later the food still follows the pin with no win; after 0.2 s more the level is at
        // x 0 and won.
        Host.Run(7.9f);
        Assert.False(Won);
        Near(c.fixCollider.transform.position, food.transform.position);
        Host.Run(0.2f);
        Assert.Equal(0, lv.transform.position.x);
        Assert.True(Won);
    }

    [Fact]
    public void Lv49_DuckCloudsSupermanDownAndTheLaserBurnsFoodToAsh()
    {
        Boot();
        Play();
        // The list is static, so it is cleared before this test counts ash clones.
        Seen.All.Clear();
        var lv = Part("Lv49");
        var c = lv.AddComponent<Lv49>();
        c.laserSprite = Add<SpriteRenderer>("laserSprite", lv);
        foreach (var f in new[] { "laser", "duck", "superMan", "cloud1", "cloud2" })
            Set(c, f, Part(f, lv));
        // The ash prefab sits at z 5 and carries Seen, so each clone adds itself to Seen.All when
        // it wakes.
        var ash = new GameObject("ash");
        Resources.Add("ash", ash);
        ash.transform.position = new Vector3(0, 0, 5);
        (c.foodAsh = ash.AddComponent<Rigidbody>()).isKinematic = true;
        ash.AddComponent<Lv49_ash>();
        ash.AddComponent<Seen>();
        c.laser.AddComponent<Lv49_laser>().lv49ctr = c;
        var trigger = Part("trigger", lv);
        trigger.AddComponent<Lv49_trigger>().lv49ctr = c;
        var head = Part("head", c.superMan);
        head.AddComponent<Lv49_manhead_collider>()._lv49Ctr = c;
        lv.SetActive(true);
        // At 1.1 s cloud1 is at x -1.1 and the duck at y between -6 and -5.8.
        Host.Run(1.1f);
        Assert.Equal(-1.1f, c.cloud1.transform.position.x, 0.05f);
        Assert.InRange(c.duck.transform.position.y, -6, -5.8f);
        var food = MainCtrl.nowFood;
        // Before the trigger arms the laser, a laser touch makes no ash and keeps the same food.
        Send(c.laser, "OnTriggerEnter", food._base);
        Assert.True(Seen.All.Count == 0 && MainCtrl.nowFood == food);
        Send(trigger, "OnTriggerEnter", Food());
        Assert.True(c.ifLaser);
        // A food at (1,2,0) moving at (4,0,3) is expected to give two ash clones. The second clone
        // is at (1,2,5), and the first has velocity (2,0,0). A new food also replaces the burnt
        // one.
        food._base.transform.position = new Vector3(1, 2, 0);
        food.baseRigi.velocity = new Vector3(4, 0, 3);
        Send(c.laser, "OnTriggerEnter", food._base);
        Assert.Equal(2, Seen.All.Count);
        Near(new Vector3(1, 2, 5), Seen.All[1].transform.position);
        Assert.Equal(new Vector3(2, 0, 0), Seen.All[0].GetComponent<Rigidbody>().velocity);
        Assert.True(MainCtrl.nowFood != food && MainCtrl.nowFood);
        // The ash clones still exist at 1.9 s and are gone by 2.1 s.
        Host.Run(1.9f);
        Assert.True(Seen.All[0] && Seen.All[1]);
        Host.Run(0.2f);
        Assert.False(Seen.All[0] || Seen.All[1]);
        Host.Run(3);
        Near(new Vector3(-3.9f, -3.4f, -7.12f), c.superMan.transform.position);
        // A food hit on Superman's head disarms the laser, and he is at (-9, -10, -7.12) 1.6 s
        // later.
        Send(head, "OnCollisionEnter", Food());
        Assert.False(c.ifLaser);
        Host.Run(1.6f);
        Near(new Vector3(-9, -10, -7.12f), c.superMan.transform.position);
        food = MainCtrl.nowFood;
        Send(c.laser, "OnTriggerEnter", food._base);
        Assert.True(Seen.All.Count == 2 && MainCtrl.nowFood == food);
        // Right after that, a trigger does not rearm the laser; 3.5 s later a trigger does.
        Send(trigger, "OnTriggerEnter", Food());
        Assert.False(c.ifLaser);
        Host.Run(3.5f);
        Send(trigger, "OnTriggerEnter", Food());
        Assert.True(c.ifLaser);
    }
}
