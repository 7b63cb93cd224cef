using System.IO;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class GameFlowTests : GameTest
{
    [Fact]
    public void G3_SettingsSwitchMusicAndVibrationAndSaveThem()
    {
        Boot();
        LvChoose._self.OnBtnMore();
        LvChoose._self.OnMusicOn();
        Assert.True(AudioListener.pause);
        Assert.Equal(0, PlayerPrefs.GetInt("ifMusic"));
        LvChoose._self.OnMusicOff();
        Assert.False(AudioListener.pause);
        LvChoose._self.OnVibOn();
        Assert.Equal(0, PlayerPrefs.GetInt("ifVib"));
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("[NiceVibrations]"));
        LvChoose._self.OnVibOff();
        Assert.True(MainCtrl.ifVib);
        Assert.Equal(1, PlayerPrefs.GetInt("ifVib"));
        Assert.Contains("[NiceVibrations] Haptic SoftImpact", Host.Log);
    }

    [Fact]
    public void G7_WinSavesProgressWritesTheScreenshotAndClearsTheLevel()
    {
        Boot();
        Play();
        string shot = Path.Combine(Application.temporaryCachePath, "shared img.png");
        File.Delete(shot);
        MainCtrl._self.GameWin();
        Host.Frame();
        Assert.Contains("[GoogleFirebase] AnalyticsLvTimes 1 1", Host.Log);
        Assert.Equal(1, PlayerPrefs.GetInt("playedLv"));
        Assert.Equal(2, PlayerPrefs.GetInt("nowLv"));
        Assert.Equal("早餐故事", LvComplete._self.lvTitle.text);
        Assert.True(LvComplete._self.screenShot.activeSelf && LvComplete._self.btn_Canvas.activeSelf);
        Assert.False(MainCtrl.ifGaming);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(shot)[..4]);
        Host.Frame();
        Assert.True(MainCtrl._self.playingGame == null && MainCtrl.nowFood == null);
    }

    [Fact]
    public void G8_StarIsCountedOncePerLevelThenTheWinShows()
    {
        Boot();
        Play();
        MainCtrl.ifPassLevelCanGetStar = true;
        MainCtrl._self.GameWin();
        Assert.True(GetStar.ifStarAni);
        Assert.Equal(1, PlayerPrefs.GetInt("s1"));
        Assert.False(LvComplete._self.screenShot.activeSelf);
        Host.Run(5);
        Assert.False(GetStar.ifStarAni);
        Assert.Equal("1", LvChoose._self.star_count.text);
        Assert.True(LvComplete._self.screenShot.activeSelf);
        MainCtrl.nowLv = 1;
        MainCtrl._self.CountAStar();
        Assert.Equal(1, PlayerPrefs.GetInt("starCount"));
    }

    [Fact]
    public void G9_ShareSendsTheScreenshotFile()
    {
        Boot();
        Play();
        MainCtrl._self.GameWin();
        Host.Frame();
        LvComplete._self.OnShareBtnClick();
        string shot = Path.Combine(Application.temporaryCachePath, "shared img.png");
        Assert.Contains(Host.Log, l => l.StartsWith("[NativeShare] share files: " + shot + "; subject: 早餐故事"));
    }

    [Fact]
    public void G12_PostProcessingIsOnOnlyWhilePlayingWithoutStarAnimation()
    {
        Boot();
        var volume = Camera.main.GetComponent<Volume>();
        Assert.False(volume.enabled);
        Play();
        Assert.True(volume.enabled);
        GetStar.ifStarAni = true;
        Host.Frame();
        Assert.False(volume.enabled);
    }
}
