/*
 * Builds each later level's script by hand instead of from its prefab. Inactive Part objects get
 * components and fields, private ones set by name through MainScene.Set, and SetActive(true) then
 * wakes them. Time passes through Host.Run, collisions and triggers arrive as messages through
 * Send, and gyro and mouse input come from the host's Input. Tests that need MainCtrl boot and
 * play first, and a win is read from the analytics line behind Won.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaterLevelTests : GameTest
{
    // Child parts of c's object, set into c's fields of the same names.
    static GameObject[] Parts(Component c, params string[] fields) =>
        Array.ConvertAll(fields, f => { var g = Part(f, c.gameObject); MainScene.Set(c, f, g); return g; });

    [Fact]
    public void Lv50_AnimatorSwitchesIdleAndShakeAfterEachStatesTime()
    {
        var lv = Part("Lv50");
        var ani = lv.AddComponent<Animator>();
        lv.AddComponent<Lv50>();
        lv.SetActive(true);
        // The animator starts with no state, switches to bruce_shake between 2.9 and 3.1 s, and
        // returns to bruce_idle within 2.1 s after that.
        Host.Run(2.9f);
        Assert.Null(ani.currentState);
        Host.Run(0.2f);
        Assert.Equal("bruce_shake", ani.currentState);
        Host.Run(2.1f);
        Assert.Equal("bruce_idle", ani.currentState);
    }

    [Fact]
    public void Lv54_56_FoodTwoSecondsInTriggerShowsAnswerAndWins()
    {
        Boot();
        Play();
        var lv = Part("Lv54");
        var answer = Part("answer", lv);
        lv.AddComponent<Lv54_56>()._answer = answer;
        lv.SetActive(true);
        Host.Frame();
        var food = Food();
        Send(lv, "OnTriggerEnter", food);
        Host.Run(1.5f);
        // Leaving after 1.5 s resets the timer, so there is no win and no answer.
        Send(lv, "OnTriggerExit", food);
        Host.Run(1);
        Assert.False(Won || answer.activeSelf);
        // A fresh stay must last two seconds: no win at 1.9 s, then a win with the answer shown by
        // 2.1 s.
        Send(lv, "OnTriggerEnter", food);
        Host.Run(1.9f);
        Assert.False(Won);
        Host.Run(0.2f);
        Assert.True(Won && answer.activeSelf);
    }

    [Fact]
    public void Lv57_GyroTurnsThePlateStayWinOnlyWhileLevel()
    {
        var lv = Part("Lv57");
        // The plate body is kinematic, so only the script moves it.
        lv.AddComponent<Rigidbody>().isKinematic = true;
        lv.AddComponent<Lv57>()._euler = Part("euler");
        lv.SetActive(true);
        Host.Frame();
        Assert.True(MainCtrl.ifStayCanWin);
        // A yaw of −60 turns the plate to about 300° within 3 s and turns stay-to-win off;
        // identity turns it back on the next frame.
        Input.gyro.attitude = Quaternion.Euler(0, -60, 0);
        Host.Run(3);
        Assert.False(MainCtrl.ifStayCanWin);
        Assert.InRange(lv.transform.eulerAngles.y, 300, 300.5f);
        Input.gyro.attitude = Quaternion.identity;
        Host.Frame();
        Assert.True(MainCtrl.ifStayCanWin);
    }

    [Fact]
    public void Lv58_GyroMovesNeedleAndMaterialBubblesCyclePinWins()
    {
        Boot();
        Play();
        var lv = Part("Lv58");
        var c = lv.AddComponent<Lv58>();
        var mr = lv.AddComponent<MeshRenderer>();
        c.bubbleA = new[] { Part("b0", lv), Part("b1", lv) };
        Parts(c, "bubbleEnd", "blackBar");
        c._needle = Part("needle", lv).AddComponent<Needle>();
        c._needle.needleEnd = c._needle.gameObject;
        lv.SetActive(true);
        Host.Frame();
        // After 4.2 s this attitude gives the material's _Turn as (0.5, −0.5), puts the needle at
        // y −7.1 and the black bar at −2, and shows only the first bubble.
        Input.gyro.attitude = Quaternion.Euler(10, 45, 0);
        Host.Run(4.2f);
        var turn = mr.material.GetVector("_Turn");
        Assert.Equal((0.5f, -0.5f), ((float)Math.Round(turn.x, 3), (float)Math.Round(turn.y, 3)));
        Near(new Vector3(0, -7.1f, 0), c._needle.transform.position);
        Near(new Vector3(0, -2, 0), c.blackBar.transform.position);
        Assert.True(c.bubbleA[0].activeSelf && !c.bubbleA[1].activeSelf);
        // A food reaching the needle end grows bubbleEnd to 0.6, hides the bubbles and wins within
        // 2.9 s.
        c._needle.NeedleEndTrigger(Food());
        Host.Run(2.9f);
        Assert.Equal(Vector3.one * 0.6f, c.bubbleEnd.transform.localScale);
        Assert.True(Won && !c.bubbleA[0].activeSelf);
    }

    [Fact]
    public void Lv60_HookMovesFoodThroughTriggers0Then1IsFixedBabyGrowsWin()
    {
        Boot();
        Play();
        var lv = Part("Lv60");
        var hook = lv.AddComponent<Rigidbody>();
        hook.isKinematic = true;
        var c = lv.AddComponent<Lv60>();
        c.foodBubbles = MainScene.Add<ParticleSystem>("bubbles", lv);
        Parts(c, "_Rlogo", "logo", "baby", "waterFx", "lineBase");
        c.lineBase.AddComponent<Rigidbody>().isKinematic = true;
        c.jj = c.lineBase.transform;
        var t = new[] { Part("t0", lv), Part("t1", lv) };
        for (int i = 0; i < 2; i++) { var lt = t[i].AddComponent<Lv60_trigger>(); lt.triggerIndex = i; lt._lv60ctr = c; }
        lv.SetActive(true);
        // After 4.1 s the line base has come down to the top edge, _H_half, and bubbles play along
        // the food's skinned mesh at 36 per unit of distance.
        Host.Run(4.1f);
        Assert.Equal(GameCameraSet._H_half, c.lineBase.transform.position.y, 3);
        Assert.True(c.foodBubbles.isPlaying);
        Assert.Same(MainCtrl.nowFood.skinMesh, c.foodBubbles.shape.skinnedMeshRenderer);
        Assert.Equal(36, c.foodBubbles.emission.rateOverDistance.constant);
        // A further second moves the line base sideways.
        Host.Run(1);
        Assert.NotEqual(0, c.lineBase.transform.position.x);
        var food = MainCtrl.nowFood._base;
        // Entering trigger 1 first does nothing. Only 0 followed by 1 fixes the food to the hook's
        // body with a FixedJoint.
        Send(t[1], "OnTriggerEnter", food);
        Send(t[0], "OnTriggerEnter", food);
        Assert.Null(food.GetComponent<FixedJoint>());
        Send(t[1], "OnTriggerEnter", food);
        Assert.Same(hook, food.GetComponent<FixedJoint>().connectedBody);
        // Within 9.1 s the baby grows to 1.8 and the level is won.
        Host.Run(9.1f);
        Assert.Equal(Vector3.one * 1.8f, c.baby.transform.localScale);
        Assert.True(Won);
    }

    [Fact]
    public void Lv62_FoodsTurnTheArmCodesChangeStarAt9To12()
    {
        var lv = Part("Lv62");
        var c = lv.AddComponent<Lv62>();
        var p = Parts(c, "arm", "icon");
        var icon = p[1];
        icon.SetActive(false);
        var code = icon.AddComponent<Lv62_code>();
        foreach (var f in new[] { "icon0", "icon1", "icon2", "icon3", "icon4", "icon5", "icon6", "iconStar" })
            MainScene.Set(code, f, MainScene.Add<SpriteRenderer>(f, icon));
        lv.SetActive(true);
        Host.Frame();
        // codeL, read after the first frame, holds the code objects whose Lv62_code star icons are
        // checked.
        var codes = MainScene.Get<GameObject[]>(c, "codeL");
        var food = Food();
        // Twelve food entries 1.1 s apart, followed by one exit, leave the arm at 49.5°.
        for (int i = 0; i < 12; i++) { Send(lv, "OnTriggerEnter", food); Host.Run(1.1f); }
        Send(lv, "OnTriggerExit", food);
        Host.Run(0.6f);
        Assert.Equal(49.5f, p[0].transform.localEulerAngles.z, 3);
        var star = Array.ConvertAll(codes, g => MainScene.Get<SpriteRenderer>(g.GetComponent<Lv62_code>(), "iconStar").gameObject.activeSelf);
        // Only the sixth or seventh code shows the star; none of the first five do.
        Assert.True(star[5] || star[6]);
        Assert.DoesNotContain(true, star[..5]);
    }

    [Fact]
    public void Lv64_BreadOpensWhilePressing()
    {
        var lv = Part("Lv64");
        var c = lv.AddComponent<Lv64_BreadCtr>();
        var p = Parts(c, "_L_out", "_L_in", "_R_out", "_R_in");
        lv.SetActive(true);
        Input.SetMouseButton(0, true);
        // Half a second of pressing opens the bread to 0.5, sliding the left outer part to x −0.48
        // and stretching the right inner part to 1.5 in x.
        Host.Run(0.5f);
        Assert.Equal(0.5f, c.open);
        Near(new Vector3(-0.48f, 0, 0), p[0].transform.localPosition);
        Near(new Vector3(1.5f, 1, 1), p[3].transform.localScale);
        Input.SetMouseButton(0, false);
        // Half a second after release it has closed past zero, to −0.16.
        Host.Run(0.5f);
        Assert.Equal(-0.16f, c.open);
    }

    [Fact]
    public void Lv65_ShortDragSpringsBackFarDragPeelsAndSwapsColliders()
    {
        Boot();
        var lv = Part("Lv65");
        var c = lv.AddComponent<Lv65_Ctr>();
        var p = Parts(c, "cry_Front", "cry_FrontMask", "cry_Back", "cry_BackMask", "cry_Shandow", "_collider1", "_collider2");
        lv.SetActive(true);
        var px = 960 / GameCameraSet._H_half; // pixels per world unit
        foreach (var dx in new[] { 1f, 5f })
        {
            Input.mousePosition = new Vector3(540, 960, 0);
            Input.SetMouseButton(0, true);
            Host.Frame();
            // Each pass presses at the screen centre and drags right by dx world units.
            Input.mousePosition = new Vector3(540 + dx * px, 960, 0);
            Host.Frame();
            // While dragged 1 unit, outRate is 1 / 4.6.
            if (dx == 1) Assert.Equal(1 / 4.6f, c.outRate, 3);
            Input.SetMouseButton(0, false);
            Host.Run(1.1f);
            // After a 1-unit drag it springs back to 0.06, keeping the front and first collider
            // shown. A 5-unit drag peels to 2, hiding them and showing the second collider.
            Assert.Equal(dx == 1 ? 0.06f : 2, c.outRate, 3);
            Assert.Equal(new[] { dx == 1, dx == 1, dx != 1 }, new[] { p[0].activeSelf, p[5].activeSelf, p[6].activeSelf });
        }
    }

    [Fact]
    public void Lv66_HintSoonerThenABoxTopRight()
    {
        Boot();
        Play();
        var lv = Part("Lv66");
        var box = Parts(lv.AddComponent<Lv66_Ctr>(), "_box")[0];
        lv.SetActive(true);
        Host.Frame();
        // In this level the hint comes with the second extra food, far sooner than the eleventh,
        // together with a box placed 1.28 and 1.92 in from the top-right corner.
        MainCtrl._self.CreateFood();
        Host.Frame();
        Assert.False(box.activeSelf);
        MainCtrl._self.CreateFood();
        Host.Frame();
        Assert.True(LvChoose._self.btn_ad_hint.activeSelf && box.activeSelf);
        Near(new Vector3(GameCameraSet._W_half - 1.28f, GameCameraSet._H_half - 1.92f, 0), box.transform.position);
    }

    [Fact]
    public void Lv67_FoodOnRaisedHandMovesNeighboursMiddleUpFixes()
    {
        Boot();
        Play();
        var lv = Part("Lv67");
        var c = lv.AddComponent<Lv67_ctr>();
        var hands = new Lv67_handCtr[3];
        for (int i = 0; i < 3; i++)
        {
            var h = hands[i] = Part("hand" + i, lv).AddComponent<Lv67_handCtr>();
            h._id = i;
            h.lv67Ctr = c;
            Parts(h, "hand", "arm", "yesCollider", "noCollider");
            MainScene.Set(c, new[] { "handL", "handM", "handR" }[i], h);
        }
        lv.SetActive(true);
        Host.Frame();
        // Each step sends the current food into one hand, serves a new food and waits 1.5 s. The
        // sequence 0, 1, 1, 0, 2 ends with the outer hands at −1 and the middle one at 1.
        foreach (var i in new[] { 0, 1, 1, 0, 2 })
        {
            Send(hands[i].gameObject, "OnTriggerEnter", MainCtrl.nowFood._base);
            MainCtrl._self.CreateFood();
            Host.Run(1.5f);
        }
        Assert.Equal(new[] { -1, 1, -1 }, Array.ConvertAll(hands, h => h.thePos));
        // The middle hand stands raised at y 2.5 with yesCollider shown, and a further food leaves
        // its position at 1.
        Assert.Equal(2.5f, hands[1].transform.localPosition.y, 3);
        Assert.True(MainScene.Get<GameObject>(hands[1], "yesCollider").activeSelf);
        Send(hands[1].gameObject, "OnTriggerEnter", MainCtrl.nowFood._base);
        Assert.Equal(1, hands[1].thePos);
    }

    [Fact]
    public void Lv69_HitSetsARandomHue()
    {
        var lv = Part("Lv69");
        var bg = MainScene.Add<MeshRenderer>("bg", lv);
        MainScene.Set(lv.AddComponent<Lv69>(), "_BG", bg);
        lv.SetActive(true);
        // Each collision picks a hue between 0 and 360, and two hits are expected to differ.
        Send(lv, "OnCollisionEnter", Food());
        var hue = bg.material.GetFloat("_Hue");
        Send(lv, "OnCollisionEnter", Food());
        Assert.InRange(hue, 0, 360);
        Assert.NotEqual(hue, bg.material.GetFloat("_Hue"));
    }

    [Fact]
    public void Lv70_LeftRightHitsMoveTheNoseOncePerSecond()
    {
        var lv = Part("Lv70");
        var c = lv.AddComponent<Lv70_ctr>();
        var (img, col) = (Parts(c, "noseImg")[0], Parts(c, "noseCollider")[0]);
        var side = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            var lr = (side[i] = Part("LR" + i, lv)).AddComponent<Lv70_LR>();
            MainScene.Set(lr, "_ctr", c);
            // ifLeft is −1 for LR0 and +1 for LR1.
            MainScene.Set(lr, "ifLeft", i * 2 - 1);
        }
        lv.SetActive(true);
        // Each round waits 1.1 s and hits one side twice. The second hit in the same second is
        // ignored, so one left move and four right moves count.
        foreach (var i in new[] { 0, 1, 1, 1, 1 })
        {
            Host.Run(1.1f);
            Send(side[i], "OnCollisionEnter", Food());
            Send(side[i], "OnCollisionEnter", Food());
        }
        Host.Run(1.1f);
        // The nose ends 0.8 of the way between the two positions with its collider shown; a left
        // hit then hides the collider.
        Near(Vector3.Lerp(new Vector3(1.72f, -4.26f, 4), new Vector3(-0.33f, -4.26f, 4), 0.8f), img.transform.position);
        Assert.True(col.activeSelf);
        Send(side[0], "OnCollisionEnter", Food());
        Assert.False(col.activeSelf);
    }

    [Fact]
    public void Lv72_FoodHitGetsReactionWithOneSecondCoolDown()
    {
        var lv = Part("Lv72");
        var sfx = lv.AddComponent<AudioSource>();
        var ctr = lv.AddComponent<Lv72_ctr>();
        var ass = Part("ass", lv);
        MainScene.Set(ass.AddComponent<Lv72_ass>(), "lvCtr", ctr);
        lv.SetActive(true);
        Host.Run(1.1f);
        // A plain object on the default layer gets no reaction, while a food on layer 9 plays the
        // sound.
        Send(ass, "OnCollisionEnter", new GameObject("wall"));
        Assert.False(sfx.isPlaying);
        Send(ass, "OnCollisionEnter", Food());
        Assert.True(sfx.isPlaying);
        sfx.Stop();
        Host.Run(0.5f);
        // A hit within 0.5 s of a reaction is ignored; 1.1 s after the reaction, a hit reacts
        // again.
        Send(ass, "OnCollisionEnter", Food());
        Assert.False(sfx.isPlaying);
        Host.Run(0.6f);
        Send(ass, "OnCollisionEnter", Food());
        Assert.True(sfx.isPlaying);
    }

    [Fact]
    public void Lv73_ShowsDaysUntilNext7June()
    {
        var lv = Part("Lv73");
        var t = Array.ConvertAll(Parts(lv.AddComponent<Lv73>(), "_t1", "_t2"), g => g.AddComponent<Text>());
        lv.SetActive(true);
        Host.Frame();
        // The expected text is the number of days from today to the next 7 June: this year's date
        // if it is not yet past, so 0 on the day itself.
        var today = DateTime.Today;
        var june7 = new DateTime(today.Year, 6, 7);
        if (june7 < today) june7 = june7.AddYears(1);
        Assert.All(t, x => Assert.Equal((june7 - today).Days.ToString(), x.text));
    }

    [Fact]
    public void Lv76_FoodInTriggerNewFoodWhaleRisesFinalColliderAtTop()
    {
        Boot();
        Play();
        var lv = Part("Lv76");
        var c = lv.AddComponent<Lv76_trigger>();
        var whale = MainScene.Add<MeshRenderer>("whale", lv);
        var final = Parts(c, "_finalCollider")[0];
        MainScene.Set(c, "whale", whale);
        lv.SetActive(true);
        Host.Frame();
        var food = MainCtrl.nowFood;
        // The first entry of a food keeps it; a second entry after 0.5 s replaces it.
        Send(lv, "OnTriggerEnter", food._base);
        Assert.Same(food, MainCtrl.nowFood);
        Host.Run(0.5f);
        Send(lv, "OnTriggerEnter", food._base);
        Assert.NotSame(food, MainCtrl.nowFood);
        Host.Run(0.6f);
        // 0.6 s later the whale's _Whale value is −5.5.
        Assert.Equal(-5.5f, whale.material.GetFloat("_Whale"), 1);
        // Eleven more foods through the trigger leave the final collider off until after the last
        // one.
        for (int i = 0; i < 11; i++)
        {
            Assert.False(final.activeSelf);
            Send(lv, "OnTriggerEnter", MainCtrl.nowFood._base);
            Host.Run(0.6f);
        }
        Assert.True(final.activeSelf);
    }

    [Fact]
    public void LvEnd_CopyFallsCharsOutBringCopiesBubbleAsksOnIPhone()
    {
        Boot();
        Play();
        var lv = Part("LvEnd");
        var bgm = lv.AddComponent<AudioSource>();
        var c = lv.AddComponent<LvEnd>();
        c._logo = MainScene.Add<SpriteRenderer>("logo", lv).gameObject;
        c._copy = MainScene.Add<MeshRenderer>("copy", lv);
        Parts(c, "_copy1", "_copy2", "_copy3", "_endBubble");
        c._endBubble.AddComponent<LvEnd_bubble>();
        var chars = new GameObject[13];
        for (int i = 0; i < 13; i++)
        {
            // Thirteen characters are made children of _copy1, each with its own body and
            // LvEnd_char.
            chars[i] = Part("char", c._copy1);
            chars[i].AddComponent<Rigidbody>();
            chars[i].AddComponent<LvEnd_char>();
        }
        var ch = chars[0];
        lv.SetActive(true);
        // At 1 s the logo shows and music plays. By 9 s _copy1 shows with _Offset −0.03 and the
        // characters scaled between 0.8 and 1.2.
        Host.Run(1);
        Assert.True(c._logo.activeSelf && bgm.isPlaying && !c._copy1.activeSelf);
        Host.Run(8);
        Assert.True(c._copy1.activeSelf);
        Assert.Equal(-0.03f, c._copy.material.GetFloat("_Offset"), 3);
        Assert.InRange(ch.transform.localScale.x, 0.8f, 1.2f);
        var border = Food();
        border.name = "border";
        var shown = new[] { c._copy2, c._copy3, c._endBubble };
        for (int i = 1; i <= 14; i++)
        {
            // Step 1 is an exit by a non-border body and does not count. Steps 2 to 14 are border
            // exits from chars 0 to 12, so after i steps i − 1 characters have left: _copy2 shows
            // after 3, _copy3 after 7, and the bubble after all 13.
            Send(chars[Math.Max(i - 2, 0)], "OnTriggerExit", i == 1 ? Food() : border);
            Assert.Equal(new[] { i >= 4, i >= 8, i >= 14 }, Array.ConvertAll(shown, g => g.activeSelf));
        }
        // Off iPhone, GoAlert logs no notification request.
        c.GoAlert();
        Host.Frame();
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("[Notifications]"));
        Application.platform = RuntimePlatform.IPhonePlayer;
        // On iPhone, a food hitting the bubble requests badge, sound and alert authorization and
        // logs the result.
        Send(c._endBubble, "OnCollisionEnter", MainCtrl.nowFood._base);
        Host.Frame();
        Assert.Contains("[Notifications] RequestAuthorization Badge, Sound, Alert, remote: False", Host.Log);
        Assert.Contains(Host.Log, l => l.StartsWith("通知权限: finished True, granted False"));
    }
}
