/*
 * Drives the level-select overlay. OnBtnMore opens it: it stops play through MainCtrl.ifGaming,
 * clears the food and remembers the current level. The last/next buttons change MainCtrl.nowLv and
 * refresh the title and buttons. OnGoLevel either restarts the page for a newly chosen level or
 * fades the panel out and spawns food for the same level. Music and vibration toggles write
 * PlayerPrefs, and the rewarded-ad button skips the level once the ad finishes. LvComplete calls
 * hideBtn and showBtn around its win screen.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LvChoose : MonoBehaviour
{
    public TMP_Text lvNum;
    public Text lvTitle;


    [SerializeField]
    private GameObject btn_music_on;

    [SerializeField]
    private GameObject btn_music_off;

    [SerializeField]
    private GameObject btn_vib_on;

    [SerializeField]
    private GameObject btn_vib_off;

    [SerializeField]
    private GameObject btn_last;

    [SerializeField]
    private GameObject btn_next;

    [SerializeField]
    private GameObject btn_ad;

    public GameObject btn_ad_hint;

    [SerializeField]
    private GameObject btn_bg;

    [SerializeField]
    private GameObject btn_more;

    [SerializeField]
    private GameObject star_icon;

    public TMP_Text star_count;

    private bool ifStarCount;

    /// <summary>
    /// Set in Start so that other scripts, such as LvComplete, can reach the panel through
    /// LvChoose._self.
    /// </summary>
    public static LvChoose _self;
    /// <summary>
    /// Blocks repeat taps on the go button while the 0.5 s fade-out is running. HideThisDone clears
    /// it.
    /// </summary>
    bool isHideAni;
    /// <summary>
    /// The level shown when the panel was opened. OnGoLevel compares it with nowLv to tell "resume"
    /// apart from "switch level".
    /// </summary>
    int whenOpenThisLevel;

    void Start()
    {
        _self = this;
        ifStarCount = false;
        SetStarCount();
        HideThis();
        isHideAni = false;
    }

    public void SetStarCount(){
        star_count.text = MainCtrl.starCount.ToString();
        // The star icon shows only when at least one star is owned. The flag is kept so that
        // HideThis and showBtn can restore the icon the same way.
        if (MainCtrl.starCount > 0){
            ifStarCount = true;
        }
        else{
            ifStarCount = false;
        }
        star_icon.SetActive(ifStarCount);
    }


    void HideThisAni(){
        lvNum.gameObject.SetActive(false);
        lvTitle.gameObject.SetActive(false);
        btn_music_on.SetActive(false);
        btn_music_off.SetActive(false);
        btn_vib_on.SetActive(false);
        btn_vib_off.SetActive(false);
        btn_last.SetActive(false);
        btn_next.SetActive(false);
        btn_ad.SetActive(false);
        btn_ad_hint.SetActive(false);
        // Fades the background over 0.5 s and then calls HideThisDone, which resumes play and
        // hides everything at once. ShowThis must put the alpha back, because this fade leaves it
        // at 0.
        btn_bg.GetComponent<Image>().DOFade(0f,0.5f).SetEase(Ease.Linear).OnComplete(HideThisDone);
    }
    void HideThisDone(){
        MainCtrl.ifGaming = true;

        isHideAni = false;

        HideThis();
    }

    void HideThis()
    {
        lvNum.gameObject.SetActive(false);
        lvTitle.gameObject.SetActive(false);
        btn_music_on.SetActive(false);
        btn_music_off.SetActive(false);
        btn_vib_on.SetActive(false);
        btn_vib_off.SetActive(false);
        btn_last.SetActive(false);
        btn_next.SetActive(false);
        btn_ad.SetActive(false);
        btn_ad_hint.SetActive(false);
        btn_bg.SetActive(false);
        btn_more.SetActive(true);
        star_icon.SetActive(ifStarCount);
    }

    void ShowThis()
    {
        // Sets the background alpha back to 0.95 after an earlier fade-out took it down to 0.
        Color _c = btn_bg.GetComponent<Image>().color;
        _c.a = 0.95f;
        btn_bg.GetComponent<Image>().color = _c;
        lvNum.gameObject.SetActive(true);
        lvTitle.gameObject.SetActive(true);
        //音乐图标控制
        btn_music_on.SetActive(MainCtrl.ifMusic);
        btn_music_off.SetActive(!MainCtrl.ifMusic);
        //震动图标控制
        btn_vib_on.SetActive(MainCtrl.ifVib);
        btn_vib_off.SetActive(!MainCtrl.ifVib);
        //其余加载
        btn_last.SetActive(true);
        btn_next.SetActive(true);
        btn_ad.SetActive(true);
        btn_bg.SetActive(true);
        btn_more.SetActive(false);
        star_icon.SetActive(false);
        btn_ad_hint.SetActive(false);

        // Stops gameplay and removes the food in play while the menu is open. OnGoLevel brings the
        // food back.
        MainCtrl.ifGaming = false;
        MainCtrl._self.ClearFood();
        whenOpenThisLevel = MainCtrl.nowLv;
        SetText();
    }

    void SetText()
    {
        print("nowLv:" + MainCtrl.nowLv);
        //加载文字
        lvNum.text =MainCtrl.nowLv.ToString();
        // A level number is translated through lvArray before the title lookup. For example, nowLv
        // 1 reads lvArray[0], which is 51, and uses that as the lvTitle key.
        lvTitle.text = LvInfo.lvTitle[LvInfo.lvArray[MainCtrl.nowLv - 1]];
        SetBtn();
    }

    void SetBtn()
    {
        if (MainCtrl.nowLv == 1)
        {
            btn_last.SetActive(false);
        }
        else
        {
            btn_last.SetActive(true);
        }

        // Next is offered only one level past the highest cleared level and never past the last.
        // For example, with playedLv 5, level 5 shows next but level 6 hides it, unless debug mode
        // is on.
        if (MainCtrl.nowLv == LvInfo.totalLv || MainCtrl.nowLv >= PlayerPrefs.GetInt("playedLv") + 1)
        {
            btn_next.SetActive(false);
            if (MainCtrl.debugMode&&MainCtrl.nowLv!=LvInfo.totalLv)//debug模式 可以跳关
            {
                btn_next.SetActive(true);
            }
        }
        else
        {
            btn_next.SetActive(true);
        }
    }


    public void OnBtnMore()
    {
        ShowThis();
        print("点了一下!!");
    }

    /// <summary>
    /// This handler belongs to the "on" icon, so tapping it turns music off. It shows the "off"
    /// icon, pauses all audio and stores 0.
    /// </summary>
    public void OnMusicOn()
    {
        MainCtrl.ifMusic = false;
        btn_music_on.SetActive(MainCtrl.ifMusic);
        btn_music_off.SetActive(!MainCtrl.ifMusic);
        AudioListener.pause = !MainCtrl.ifMusic;
        PlayerPrefs.SetInt("ifMusic", 0);
    }

    public void OnMusicOff()
    {
        MainCtrl.ifMusic = true;
        btn_music_on.SetActive(MainCtrl.ifMusic);
        btn_music_off.SetActive(!MainCtrl.ifMusic);
        AudioListener.pause = !MainCtrl.ifMusic;
        PlayerPrefs.SetInt("ifMusic", 1);
    }

    /// <summary>
    /// This handler belongs to the "on" icon, so tapping it turns vibration off and stores 0.
    /// </summary>
    public void OnVibOn()
    {
        print("震动关");
        MainCtrl.ifVib = false;
        btn_vib_on.SetActive(MainCtrl.ifVib);
        btn_vib_off.SetActive(!MainCtrl.ifVib);
        PlayerPrefs.SetInt("ifVib", 0);
    }

    public void OnVibOff()
    {
        print("震动开");
        MainCtrl.ifVib = true;
        btn_vib_on.SetActive(MainCtrl.ifVib);
        btn_vib_off.SetActive(!MainCtrl.ifVib);
        PlayerPrefs.SetInt("ifVib", 1);
        // Plays a short haptic so that the player feels vibration was switched back on.
        MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.SoftImpact);
    }

    public void OnNextLv()
    {
        MainCtrl.nowLv++;
        SetText();
    }

    public void OnLastLv()
    {
        MainCtrl.nowLv--;
        SetText();
    }

    public void OnGoLevel()
    {
        // When a different level was picked, the page is rebuilt through StartPage and the panel
        // hides at once, with no fade.
        if (whenOpenThisLevel != MainCtrl.nowLv)
        {
            StartPage._self.ResetPage();
            HideThis();
            return;
        }

        // On the same level, the fade runs once and food is spawned again in place of the food
        // ShowThis cleared.
        if (!isHideAni){
            isHideAni = true;
            HideThisAni();
            MainCtrl._self.CreateFood();
        }
    }

    public void OnBtnAD()
    {
        // Audio stays paused for the ad. AdsDone and AdsClose restore it from the music setting.
        AudioListener.pause = true;
        helper.GoogleFirebase.AnalyticsLvPassByAd(MainCtrl.nowLv);
        helper.UnionAds.Instance.ShowExpressRewardAd(AdsDone, AdsClose);
	}

    void AdsDone()//广告看完
    {
        print("广告看完");
        AudioListener.pause = !MainCtrl.ifMusic;
        // The ad counts as clearing the level: progress is raised only when this level is beyond
        // the stored playedLv, and nowLv moves on unless it is already the last level.
        if (PlayerPrefs.GetInt("playedLv") < MainCtrl.nowLv)
        {
            PlayerPrefs.SetInt("playedLv", MainCtrl.nowLv);
            MainCtrl.playedLv = MainCtrl.nowLv;
        }


        if (MainCtrl.nowLv == LvInfo.totalLv)
        {
            print("恭喜通关啦！！！");
        }
        else
        {
            MainCtrl.nowLv++;
        }

        PlayerPrefs.SetInt("nowLv", MainCtrl.nowLv);
        MainCtrl.ifGaming = false;
        StartPage._self.ResetPage();
        HideThis();
    }

    void AdsClose()
    {
        print("广告关闭");
        AudioListener.pause = !MainCtrl.ifMusic;
    }

    public void hideBtn()
    {
        btn_more.SetActive(false);
        star_icon.SetActive(false);
        btn_ad_hint.SetActive(false);
    }

    public void showBtn()
    {
        btn_more.SetActive(true);
        star_icon.SetActive(ifStarCount);
    }

    public void ShowHintADBtn()
    {
        // Returns early if the hint is already showing, so a repeat call does not restart its
        // animation.
        if (btn_ad_hint.activeSelf) { return; }
        btn_ad_hint.SetActive(true);
        // Removes any earlier tween on the image, then loops a 1 s white-to-black colour change
        // back and forth without end.
        btn_ad_hint.GetComponent<Image>().DOKill();
        btn_ad_hint.GetComponent<Image>().color = Color.white;
        btn_ad_hint.GetComponent<Image>().DOColor(Color.black, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

    }
}
