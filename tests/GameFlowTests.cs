using System.IO;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

public class GameFlowTests : GameTest
{
    [Fact]
    public void BootCreatesTheSaveSizesTheCameraAndLoadsLevelOneWithItsSettings()
    {
        MainScene.Build();
        // With no starCount entry saved, these two star keys give a star count of 2.
        PlayerPrefs.SetInt("s3", 1);
        PlayerPrefs.SetInt("s76", 1);
        // The camera keeps a half width of 4.73 and scales its height by the screen's aspect: 2340
        // / 1080 × 4.73 ≈ 10.25.
        Screen.height = 2340;
        var lv = ((GameObject)Resources.Load("Prefabs/Lv/Lv51")).GetComponent<LevelSettings>();
        (lv.FoodNameA, lv.foodSize, lv.dropLimit) = (new[] { "Toast" }, 0.5f, new Vector2(-0.5f, 0.3f));
        (lv.ifPassLevelCanGetStar, lv.starPos, lv.starSize, lv.ifMutipleFood) = (true, Vector3.one, 0.35f, true);
        MainScene.Activate();
        Host.Frame();
        // A first boot writes nowLv 1, playedLv 0, and vibration and music on.
        Assert.Equal((1, 0, 1, 1, 2), (PlayerPrefs.GetInt("nowLv"), PlayerPrefs.GetInt("playedLv"), PlayerPrefs.GetInt("ifVib"), PlayerPrefs.GetInt("ifMusic"), MainCtrl.starCount));
        Assert.False(AudioListener.pause);
        Assert.Equal(2340 / 1080f * 4.73f, Camera.main.orthographicSize, 3);
        Assert.Equal(4.73f, GameCameraSet._W_half, 3);
        // Level 1 loads as a copy of the Lv51 prefab.
        Assert.Equal("Lv51(Clone)", MainCtrl._self.playingGame.name);
        Assert.Equal(new[] { "Toast" }, MainCtrl.FoodNameA);
        Assert.Equal((0.5f, new Vector2(-0.5f, 0.3f)), (MainCtrl.FoodSize, MainCtrl.DropLimit));
        Assert.Equal((true, Vector3.one, 0.35f, true), (MainCtrl.ifPassLevelCanGetStar, MainCtrl.starPos, MainCtrl.starSize, MainCtrl.ifMutipleFood));
        Assert.Equal((false, 0.5f), (MainCtrl.ifStayCanWin, MainCtrl.stayTimeToWin));
    }

    [Fact]
    public void BootReadsTheSavedLevelMusicOffAndStarCount()
    {
        MainScene.Build();
        // Saved values override the defaults. Music off pauses the AudioListener, and the saved
        // starCount 5 is used rather than a count of the one star key.
        foreach (var (key, value) in new[] { ("nowLv", 2), ("playedLv", 3), ("ifVib", 0), ("ifMusic", 0), ("starCount", 5), ("s1", 1) })
            PlayerPrefs.SetInt(key, value);
        MainScene.Activate();
        Assert.True(AudioListener.pause);
        Assert.False(MainCtrl.ifVib || MainCtrl.ifMusic);
        Assert.Equal((2, 3, 5), (MainCtrl.nowLv, MainCtrl.playedLv, MainCtrl.starCount));
        // Level 2 loads from the Lv4 prefab.
        Assert.Equal("Lv4(Clone)", MainCtrl._self.playingGame.name);
    }

    [Fact]
    public void MenuBoundsLastAndNextByProgressAndAChangedLevelReloads()
    {
        MainScene.Build();
        PlayerPrefs.SetInt("nowLv", 1);
        PlayerPrefs.SetInt("playedLv", 1);
        MainScene.Activate();
        var menu = LvChoose._self;
        GameObject last = MainScene.Get<GameObject>(menu, "btn_last"), next = MainScene.Get<GameObject>(menu, "btn_next");
        menu.OnBtnMore();
        // Last is hidden at level 1. Next shows while the level is at or below playedLv and hides
        // one level beyond it.
        Assert.Equal(("1", "早餐故事", false, true), (menu.lvNum.text, menu.lvTitle.text, last.activeSelf, next.activeSelf));
        menu.OnNextLv();
        Assert.Equal(("2", "xx呐喊", true, false), (menu.lvNum.text, menu.lvTitle.text, last.activeSelf, next.activeSelf));
        // debugMode lifts the progress bound, so next stays shown at level 3.
        MainCtrl.debugMode = true;
        menu.OnNextLv();
        Assert.True(next.activeSelf);
        // Going to a level other than the loaded one reloads it (Lv33 for level 3) without serving
        // a food or starting play, even a second later.
        menu.OnGoLevel();
        Host.Frame();
        Assert.Equal("Lv33(Clone)", MainCtrl._self.playingGame.name);
        Assert.True(MainCtrl.nowFood == null && !MainCtrl.ifGaming && !menu.lvNum.gameObject.activeSelf);
        Host.Run(1);
        Assert.False(MainCtrl.ifGaming);
    }

    [Fact]
    public void GoFadesTheMenuOutStartsPlayAndServesOneFood()
    {
        Boot();
        LvChoose._self.OnBtnMore();
        LvChoose._self.OnGoLevel();
        var food = MainCtrl.nowFood;
        // A second Go during the fade serves no second food.
        LvChoose._self.OnGoLevel();
        Host.Run(0.25f);
        var bg = MainScene.Get<GameObject>(LvChoose._self, "btn_bg");
        // Halfway through the fade the background alpha is about 0.475; play starts only when the
        // fade ends, before 0.55 s.
        Assert.Equal(0.475f, bg.GetComponent<Image>().color.a, 2);
        Assert.False(MainCtrl.ifGaming);
        Host.Run(0.3f);
        Assert.True(MainCtrl.ifGaming && !bg.activeSelf && food != null);
        Assert.Same(food, MainCtrl.nowFood);
    }

    [Fact]
    public void NextLevelStopsTheMusicHidesTheScreenAndLoadsLevelTwo()
    {
        Boot();
        Play();
        MainCtrl._self.GameWin();
        Host.Run(1.1f);
        // The win screen's second AudioSource is its music, already playing 1.1 s after the win.
        var bgm = LvComplete._self.GetComponents<AudioSource>()[1];
        Assert.True(bgm.isPlaying);
        LvComplete._self.OnNextLvBtnClick();
        Host.Frame();
        Assert.False(bgm.isPlaying);
        Assert.True(MainScene.Get<GameObject>(LvChoose._self, "btn_more").activeSelf);
        Assert.False(LvComplete._self.screenShot.activeSelf || LvComplete._self.btn_Canvas.activeSelf || LvComplete._self.vfx_white.activeSelf);
        Assert.Equal("Lv4(Clone)", MainCtrl._self.playingGame.name);
    }

    [Fact]
    public void SkipByAdSavesProgressAsForAPassAndLoadsTheNextLevel()
    {
        Boot();
        var menu = LvChoose._self;
        menu.OnBtnMore();
        // With the ad closed early nothing is saved and the level stays 1, though audio is
        // unpaused.
        helper.UnionAds.Instance.closeEarly = true;
        menu.OnBtnAD();
        Assert.False(AudioListener.pause);
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("playedLv"), MainCtrl.nowLv));
        helper.UnionAds.Instance.closeEarly = false;
        // A fully watched ad counts as a pass of level 1: analytics are logged, playedLv becomes
        // 1, nowLv 2, Lv4 loads and play is not started.
        menu.OnBtnAD();
        Host.Frame();
        Assert.Contains("[GoogleFirebase] AnalyticsLvPassByAd 1", Host.Log);
        Assert.Equal((1, 2, 1, 2), (PlayerPrefs.GetInt("playedLv"), PlayerPrefs.GetInt("nowLv"), MainCtrl.playedLv, MainCtrl.nowLv));
        Assert.False(AudioListener.pause || MainCtrl.ifGaming);
        Assert.Equal("Lv4(Clone)", MainCtrl._self.playingGame.name);
        // Skipping level 2 raises playedLv to 2. Stepping back to level 1 and skipping again moves
        // nowLv to 2 but leaves playedLv at 2.
        menu.OnBtnAD();
        menu.OnLastLv();
        menu.OnLastLv();
        menu.OnBtnAD();
        Assert.Equal((2, 2), (PlayerPrefs.GetInt("playedLv"), PlayerPrefs.GetInt("nowLv")));
    }

    [Fact]
    public void SettingsSwitchMusicAndVibrationAndSaveThem()
    {
        Boot();
        LvChoose._self.OnBtnMore();
        // OnMusicOn pauses audio and saves 0; OnMusicOff unpauses it.
        LvChoose._self.OnMusicOn();
        Assert.True(AudioListener.pause);
        Assert.Equal(0, PlayerPrefs.GetInt("ifMusic"));
        LvChoose._self.OnMusicOff();
        Assert.False(AudioListener.pause);
        // OnVibOn saves 0 and plays no haptic. OnVibOff turns vibration on, saves 1 and plays a
        // soft impact.
        LvChoose._self.OnVibOn();
        Assert.Equal(0, PlayerPrefs.GetInt("ifVib"));
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("[NiceVibrations]"));
        LvChoose._self.OnVibOff();
        Assert.True(MainCtrl.ifVib);
        Assert.Equal(1, PlayerPrefs.GetInt("ifVib"));
        Assert.Contains("[NiceVibrations] Haptic SoftImpact", Host.Log);
    }

    [Fact]
    public void WinSavesProgressWritesTheScreenshotAndClearsTheLevel()
    {
        Boot();
        Play();
        string shot = Path.Combine(Application.temporaryCachePath, "shared img.png");
        File.Delete(shot);
        Host.Run(3);
        // The screenshot takes the screen size, here 1080 × 1440.
        Screen.height = 1440;
        MainCtrl._self.GameWin();
        Host.Frame();
        var texture = LvComplete._self.screenShot.GetComponent<Renderer>().material.mainTexture;
        Assert.Equal((1080, 1440), (texture.width, texture.height));
        // Analytics record one attempt and the 3 seconds played.
        Assert.Contains("[GoogleFirebase] AnalyticsLvTimes 1 1", Host.Log);
        Assert.Contains("[GoogleFirebase] AnalyticsLvTime 1 3", Host.Log);
        Assert.Equal(1, PlayerPrefs.GetInt("playedLv"));
        Assert.Equal(2, PlayerPrefs.GetInt("nowLv"));
        Assert.Equal("早餐故事", LvComplete._self.lvTitle.text);
        Assert.True(LvComplete._self.screenShot.activeSelf && LvComplete._self.btn_Canvas.activeSelf);
        Assert.False(MainCtrl.ifGaming);
        // The saved file starts with the PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(shot)[..4]);
        // One frame later the level object and the food are cleared.
        Host.Frame();
        Assert.True(MainCtrl._self.playingGame == null && MainCtrl.nowFood == null);
        LvComplete._self.OnNextLvBtnClick();
        Host.Frame();
        Play();
        Host.Run(2);
        MainCtrl._self.GameWin();
        Assert.Contains("[GoogleFirebase] AnalyticsLvTime 2 2", Host.Log);
        Host.Frame();
        // The second win destroys the previous screenshot texture, so Unity's null check reports
        // it as null, and assigns a new texture.
        Assert.True(texture == null && LvComplete._self.screenShot.GetComponent<Renderer>().material.mainTexture != null);
    }

    [Fact]
    public void StarIsCountedOncePerLevelThenTheWinShows()
    {
        Boot();
        Play();
        MainCtrl.ifPassLevelCanGetStar = true;
        MainCtrl._self.GameWin();
        // With a star available, the win starts the star animation, saves s1 and holds back the
        // win screen.
        Assert.True(GetStar.ifStarAni);
        Assert.Equal(1, PlayerPrefs.GetInt("s1"));
        Assert.False(LvComplete._self.screenShot.activeSelf);
        // Within 5 s the animation ends, the menu count shows 1 and the win screen appears.
        Host.Run(5);
        Assert.False(GetStar.ifStarAni);
        Assert.Equal("1", LvChoose._self.star_count.text);
        Assert.True(LvComplete._self.screenShot.activeSelf);
        MainCtrl.nowLv = 1;
        // Counting level 1's star again leaves starCount at 1.
        MainCtrl._self.CountAStar();
        Assert.Equal(1, PlayerPrefs.GetInt("starCount"));
    }

    [Fact]
    public void ShareSendsTheScreenshotFile()
    {
        Boot();
        Play();
        MainCtrl._self.GameWin();
        Host.Frame();
        LvComplete._self.OnShareBtnClick();
        string shot = Path.Combine(Application.temporaryCachePath, "shared img.png");
        // Share sends the saved screenshot path with the level title as the subject.
        Assert.Contains(Host.Log, l => l.StartsWith("[NativeShare] share files: " + shot + "; subject: 早餐故事"));
    }

    [Fact]
    public void PostProcessingIsOnOnlyWhilePlayingWithoutStarAnimation()
    {
        Boot();
        var volume = Camera.main.GetComponent<Volume>();
        // The Volume is off in the menu, on during play, and off again while the star animation
        // runs.
        Assert.False(volume.enabled);
        Play();
        Assert.True(volume.enabled);
        GetStar.ifStarAni = true;
        Host.Frame();
        Assert.False(volume.enabled);
    }
}
