/*
 * Drives the food cycle through the main scene. A food hangs from the chopsticks on a joint to
 * AimThrow's move point, and mouse drags move that point. Release removes the joint and drops the
 * food, after which MainCtrl wins, keeps the food, or replaces it. Mouse state and time are fed
 * through the host's Input and Host.Run, and results are read from MainCtrl's statics, the food's
 * body and the log.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FoodTests : GameTest
{
    // A press and release: the hanging food drops.
    static SingleFood Drop()
    {
        // The food is captured before release because a dropped food may later be destroyed and
        // nowFood replaced.
        var food = MainCtrl.nowFood;
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetMouseButton(0, false);
        Host.Frame();
        return food;
    }

    [Fact]
    public void ServesALevelFoodOnTheChopsticksThenAllowsAiming()
    {
        MainScene.Build();
        // The Lv51 prefab's settings are edited before Activate, so the level 1 copy serves a
        // Sausage at half scale within these drop limits.
        var lv = ((GameObject)Resources.Load("Prefabs/Lv/Lv51")).GetComponent<LevelSettings>();
        (lv.FoodNameA, lv.foodSize, lv.dropLimit) = (new[] { "Sausage" }, 0.5f, new Vector2(0.2f, 0.6f));
        MainScene.Activate();
        Host.Frame();
        LvChoose._self.OnBtnMore();
        LvChoose._self.OnGoLevel();
        var food = MainCtrl.nowFood;
        Assert.Equal("Sausage", food.tag);
        Near(Vector3.one * 0.5f, food.transform.localScale);
        // dropLimit is a fraction of the half width, so the start x falls between 0.2 and 0.6 ×
        // _W_half.
        Assert.InRange(food.transform.position.x, 0.2f * GameCameraSet._W_half, 0.6f * GameCameraSet._W_half);
        Assert.Same(AimThrow._self.movePoint, food._base.GetComponent<CharacterJoint>().connectedBody);
        // Control is withheld just after serving and granted between 0.4 and 0.6 s.
        Host.Run(0.4f);
        Assert.False(MainCtrl.ifCanDo || AimThrow.ifCanMove);
        Host.Run(0.2f);
        Assert.True(MainCtrl.ifCanDo && AimThrow.ifCanMove);
        Near(new Vector3(food.transform.position.x, 5.5f, 0), AimThrow._self.movePoint.position);
        Near(AimThrow._self.movePoint.position, food._base.transform.position);
    }

    [Fact]
    public void TheEleventhFoodShowsTheBlinkingHintAndTheSeventeenthAnAd()
    {
        Boot();
        Play();
        var hint = LvChoose._self.btn_ad_hint;
        // Play already served the first food, so this loop brings the count to 10 with no hint;
        // the eleventh food shows it.
        for (int i = 2; i <= 10; i++) MainCtrl._self.CreateFood();
        Assert.False(hint.activeSelf);
        MainCtrl._self.CreateFood();
        Assert.True(hint.activeSelf);
        Host.Run(0.5f);
        // Half a second on, the blinking hint's red channel is near 0.5.
        Assert.Equal(0.5f, hint.GetComponent<Image>().color.r, 1);
        // Foods 12 to 16 show no interstitial; the seventeenth shows exactly one.
        for (int i = 12; i <= 16; i++) MainCtrl._self.CreateFood();
        Assert.DoesNotContain("[UnionAds] ShowExpressInterstitialAd", Host.Log);
        MainCtrl._self.CreateFood();
        Assert.Single(Host.Log, "[UnionAds] ShowExpressInterstitialAd");
    }

    [Fact]
    public void DragMovesTheFoodTwiceAsFarWithinLimitsAndReleaseDropsIt()
    {
        Boot();
        Play();
        var food = MainCtrl.nowFood;
        var point = AimThrow._self.movePoint;
        // A 50-pixel mouse move is converted to world units, with 960 pixels spanning _H_half, and
        // then doubled, so the point travels twice the pointer's distance.
        float x0 = MainCtrl._self.foodStartPos.x, d = 2 * 50 * GameCameraSet._H_half / 960;
        Input.mousePosition = new Vector3(540, 960, 0);
        Input.SetMouseButton(0, true);
        Host.Run(0.05f);
        Input.mousePosition = new Vector3(590, 1010, 0);
        Host.Run(0.05f);
        Near(new Vector3(x0 + d, 5.5f + d, 0), point.position);
        // Dragging to the top-right corner clamps the point to (_W_half, _H_half); dragging to the
        // origin clamps x to −_W_half and y to a floor of 5.
        Input.mousePosition = new Vector3(1080, 1920, 0);
        Host.Run(0.05f);
        Near(new Vector3(GameCameraSet._W_half, GameCameraSet._H_half, 0), point.position);
        Input.mousePosition = Vector3.zero;
        Host.Run(0.05f);
        Near(new Vector3(-GameCameraSet._W_half, 5, 0), point.position);
        Input.SetMouseButton(0, false);
        // After release the joint is gone, the food has fallen below y 4, the move point is parked
        // 2 above the top, and the back chopstick is turned to 70°.
        Host.Run(0.5f);
        Assert.False(MainCtrl.ifCanDo || AimThrow.ifCanMove);
        Assert.Null(food._base.GetComponent<CharacterJoint>());
        Assert.True(food._base.transform.position.y < 4);
        Assert.Equal(GameCameraSet._H_half + 2, point.position.y, 3);
        Assert.Equal(70, MainCtrl._self.chopstickBack.transform.localEulerAngles.z, 3);
    }

    [Fact]
    public void AFoodNotSettledAfterSixtySecondsIsReplaced()
    {
        Boot();
        Play();
        var food = Drop();
        // With no gravity and a slow z drift the food never settles, so only the 60-second limit
        // replaces it, between 59.5 and 60.5 s.
        food.baseRigi.useGravity = false;
        food.baseRigi.velocity = new Vector3(0, 0, 0.2f);
        Host.Run(59.5f);
        Assert.Same(food, MainCtrl.nowFood);
        Assert.False(MainCtrl._self.disapearVFX.activeSelf);
        Host.Run(1);
        Assert.True(food == null && MainCtrl.nowFood != null && MainCtrl._self.disapearVFX.activeSelf);
    }

    [Fact]
    public void ARestingFoodWinsAfterTheStayTime()
    {
        Boot();
        Play();
        // A resting food wins between 0.9 and 1.1 s later, seen as playedLv rising to 1.
        Rest(Drop());
        Host.Run(0.9f);
        Assert.Equal(0, PlayerPrefs.GetInt("playedLv"));
        Host.Run(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("playedLv"));
    }

    [Fact]
    public void WhereStayCannotWinARestingFoodIsReplacedWithTheDisappearEffect()
    {
        Boot();
        Play();
        // With ifStayCanWin off, the same rest ends in a replacement at the food's position
        // instead of a win.
        MainCtrl.ifStayCanWin = false;
        var food = Drop();
        var at = Rest(food).position;
        Host.Run(0.9f);
        Assert.Same(food, MainCtrl.nowFood);
        Host.Run(0.2f);
        Assert.True(food == null && MainCtrl.nowFood != null && MainCtrl._self.disapearVFX.activeSelf);
        Near(at, MainCtrl._self.disapearVFX.transform.position);
        Assert.Equal(0, PlayerPrefs.GetInt("playedLv"));
    }

    [Fact]
    public void AMultiFoodLevelKeepsRestingFoodsUntilTheNextLevelLoads()
    {
        MainScene.Build();
        ((GameObject)Resources.Load("Prefabs/Lv/Lv51")).GetComponent<LevelSettings>().ifMutipleFood = true;
        MainScene.Activate();
        Play();
        var food = Drop();
        Rest(food);
        // A resting food is kept in mutipleFoodAList and a new one is served; the kept ones are
        // destroyed only by ResetPage.
        Host.Run(0.6f);
        Assert.Equal(new object[] { food }, MainCtrl._self.mutipleFoodAList.ToArray());
        Assert.True(food != null && MainCtrl.nowFood != null && MainCtrl.nowFood != food);
        StartPage._self.ResetPage();
        Host.Frame();
        Assert.True(food == null);
        Assert.Empty(MainCtrl._self.mutipleFoodAList);
    }

    [Fact]
    public void AFoodOffTheBottomIsReplacedButNotBeforeTheDropAnimationEnds()
    {
        Boot();
        Play();
        var food = Drop();
        // A food left to fall is gone within 2.5 s and replaced.
        Host.Run(2.5f);
        Assert.True(food == null && MainCtrl.nowFood != null);
        food = Drop();
        // Below the bottom the replacement is flagged with ifAniEndCreateFood, but it waits for
        // the drop animation, within 0.5 s.
        food._base.transform.position = new Vector3(0, -9, 0);
        Host.Frame();
        Assert.True(MainCtrl.ifAniEndCreateFood);
        Assert.Same(food, MainCtrl.nowFood);
        Host.Run(0.5f);
        Assert.False(MainCtrl.ifAniEndCreateFood);
        Assert.True(food == null && MainCtrl.nowFood != null);
    }

    [Fact]
    public void AimCreatesAFoodThatFollowsTheMouseAndDropsOnStop()
    {
        Boot();
        // Aim is assembled by hand with a kinematic move point, and StartAim creates the food.
        var root = Part("Aim");
        var point = MainScene.Add<Rigidbody>("movePoint", root);
        point.isKinematic = true;
        var aim = root.AddComponent<Aim>();
        aim.movePoint = point;
        root.SetActive(true);
        aim.StartAim();
        var food = MainCtrl.nowFood;
        // (810, 1440) is three quarters across and up the 1080 × 1920 screen. The move point
        // follows it, Aim's transform sits at half the point's height, and the food's base stays
        // on the point.
        Input.mousePosition = new Vector3(810, 1440, 0);
        Host.Run(0.05f);
        Near(new Vector3(2.5f, 50, 10), point.position);
        Near(new Vector3(2.5f, 25, 10), aim.transform.position);
        Near(point.position, food._base.transform.position);
        // StopAim releases the joint: the food falls and Aim moves to (128, 0, 0).
        aim.StopAim();
        Host.Run(0.5f);
        Assert.Null(food._base.GetComponent<CharacterJoint>());
        Assert.True(food._base.transform.position.y < 49);
        Near(new Vector3(128, 0, 0), aim.transform.position);
    }
}
