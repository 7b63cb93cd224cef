/*
 * Runs the level-complete screen. GameWin records progress, advances nowLv and plays the win
 * sounds. It then captures the screen at the end of the frame, shows the capture on the screenShot
 * object, clears the level and saves a PNG that OnShareBtnClick shares. OnNextLvBtnClick and
 * HideThis take the screen down and rebuild the start page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.IO;
using UnityEngine.UI;


public class LvComplete : MonoBehaviour
{
    public static LvComplete _self;
    public GameObject screenShot;
    public GameObject screenShot_bg;
    public GameObject btn_Canvas;
    public GameObject vfx_white;
    public Text lvTitle;
    public GameObject titleCanvas;
    AudioSource sfx;
    AudioSource bgm;
    private void Awake()
    {
        _self = this;
        // Needs at least two AudioSources on this object. The first is the win effect and the
        // second is the music that follows it.
        sfx = GetComponents<AudioSource>()[0];
        bgm = GetComponents<AudioSource>()[1];
    }

    void Start()
    {
        HideThis();
    }

    public void GameWin()
    {
        // The title is set before the capture, so it appears in the screenshot. AfterScreenShot
        // hides it again.
        lvTitle.text = LvInfo.lvTitle[LvInfo.lvArray[MainCtrl.nowLv - 1]];
        titleCanvas.SetActive(true);
        if (PlayerPrefs.GetInt("playedLv") < MainCtrl.nowLv)
        {
            PlayerPrefs.SetInt("playedLv", MainCtrl.nowLv);
            MainCtrl.playedLv = MainCtrl.nowLv;
        }


        // On the last level nowLv stays the same. Otherwise it advances, and the result is saved
        // as the level to resume.
        if (MainCtrl.nowLv == LvInfo.totalLv)
        {
            print("恭喜通关啦！！！");
        }
        else
        {
            MainCtrl.nowLv++;
        }

        PlayerPrefs.SetInt("nowLv", MainCtrl.nowLv);
        sfx.Play();
        // Music starts 1 s after the win effect.
        bgm.PlayDelayed(1f);
        StartCoroutine(CaptureByRect());
    }

    string filePath;
    Texture2D mTexture;

    IEnumerator CaptureByRect()
    {
        print("截图");
        //这是许多帖子都说的截取屏幕中特定区域的方法
        //yield按照文档的意思是在下一帧读取像素，因为还么有渲染到屏幕上，可能抓到的是黑屏
        yield return new WaitForEndOfFrame();
        // The capture height is limited to 1.5 × the width. For example, 1080×1920 gives min(1920,
        // 1620) = 1620 rows, read from the bottom of the screen.
        int height = Mathf.Min(Screen.height, (int)(Screen.width * 1.5f));
        // Destroys the previous capture before a new texture is made, so textures do not pile up
        // across wins.
        if (mTexture) Destroy(mTexture);
        mTexture = new Texture2D(Screen.width, height, TextureFormat.RGB24, false);
        Rect rect = new Rect(0, 0, Screen.width, height);
        // Copies the frame buffer into the texture. Apply then uploads it so the material can
        // display it.
        mTexture.ReadPixels(rect, 0, 0);
        mTexture.Apply();
        byte[] bytes = mTexture.EncodeToPNG();
        screenShot.GetComponent<Renderer>().material.mainTexture = mTexture;
        AfterScreenShot();
        // Writes the file after the screen switch. filePath stays unset until the first capture
        // reaches this line.
        filePath = Path.Combine(Application.temporaryCachePath, "shared img.png");
        File.WriteAllBytes(filePath, mTexture.EncodeToPNG());
    }

    void AfterScreenShot()
    {
        MainCtrl.ifGaming = false;
        LvChoose._self.hideBtn();
        titleCanvas.SetActive(false);
        screenShot.SetActive(true);
        screenShot_bg.SetActive(true);
        btn_Canvas.SetActive(true);
        vfx_white.SetActive(true);
        // The white overlay starts opaque and fades out over 1 s, like a camera flash.
        vfx_white.GetComponent<Image>().DOFade(0f, 1f).SetEase(Ease.InCubic);
        MainCtrl._self.ClearLevel();
    }

    public void OnShareBtnClick()
    {
        print("分享图片");


new NativeShare().AddFile(filePath).SetSubject("早餐故事").SetText("这是我的《早餐故事》").SetCallback( ( result, shareTarget ) => Debug.Log( "Share result: " + result + ", selected app: " + shareTarget ) ).Share();
    }

    public void OnNextLvBtnClick()
    {
        bgm.Stop();
        print("下一关");
        LvChoose._self.showBtn();
        HideThis();
        StartPage._self.ResetPage();
    }

    public void HideThis()
    {
        titleCanvas.SetActive(false);
        // Resets the overlay to opaque white so that the next win's fade starts from full.
        vfx_white.GetComponent<Image>().color = Color.white;
        screenShot.SetActive(false);
        screenShot_bg.SetActive(false);
        btn_Canvas.SetActive(false);
        vfx_white.SetActive(false);
    }
}
