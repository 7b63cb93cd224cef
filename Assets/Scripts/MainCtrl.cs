/*
 * Runs a food-dropping level loop and keeps its shared state in statics, reached by other scripts
 * through `_self`. `Awake` loads saved progress, sound and vibration from PlayerPrefs.
 * `CreateLevel` resets per-level values and instantiates the level prefab. `CreateFood` spawns a
 * random food above the screen, hangs it by a joint from AimThrow's move point, then `ShowFood`
 * tweens chopsticks and point down and enables input when done. `DorpFoodAni` plays the release
 * tween and spawns the next food only if `ifAniEndCreateFood` was set meanwhile.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainCtrl : MonoBehaviour
{
    public static bool debugMode;
    public static SingleFood nowFood;
    public static bool foodCreated;
    /// <summary>
    /// Prefab names that `CreateFood` picks from at random; `ResetLevelData` restores these three
    /// on every `CreateLevel`.
    /// </summary>
    public static string[] FoodNameA = new string[]
    {
        "Egg",
        "Sausage",
        "Toast",
    };
    public static float FoodSize = 1;
    /// <summary>
    /// Horizontal spawn range as fractions of half the screen width (x is the left end, y the
    /// right); `CreateFood` uses only its middle half.
    /// </summary>
    public static Vector2 DropLimit = new Vector2(-1, 1);

    public static MainCtrl _self;
    public static bool ifPassLevelCanGetStar;
    public static Vector3 starPos;
    public static float starSize;
    public static bool ifAlreadyGetStar;
    public static bool ifMutipleFood;
    public ArrayList mutipleFoodAList;
    public static bool ifMusic;
    public static bool ifVib;
    public static bool ifGaming;
    public GameObject playingGame;
    public static int nowLv;
    public static int playedLv;
    public static int starCount;
    public GameObject ToHide;
    public GameObject chopstickFront;
    public GameObject chopstickBack;
    public Vector3 foodStartPos;
    public static bool ifStayCanWin = true;
    public static float stayTimeToWin;
    public static bool ifCanDo;
    public static bool ifAniEndCreateFood;
    public GameObject disapearVFX;
    public static int failHintCount = 0;
    public static int failADCount = 0;
    private int fail_times_Ad;
    private int fail_times_Hint;
    public float lvTime;
    public int failTimes;

    void Awake()
    {
        debugMode = false;
        mutipleFoodAList = new ArrayList();
        ToHide.SetActive(true);
        _self = this;
        Application.targetFrameRate = 60;
        ifMusic = true;
        ifVib = true;
        ifGaming = false;
        ifCanDo = false;
        ifAniEndCreateFood = false;
        CheckSaveData();
        disapearVFX.SetActive(false);
        fail_times_Ad = 0;
        failHintCount = 0;
        // With 16, `CheckFailTime` shows an interstitial on the 17th spawn and resets; with 10,
        // the hint button appears on the 11th.
        fail_times_Ad = 16; //加插屏广告
        fail_times_Hint = 10;
    }

    void Start()
    {
        var platform = Application.platform;
    }

    private void CheckSaveData()
    {
        // First launch writes defaults so the reads below always find their keys.
        if (!PlayerPrefs.HasKey("nowLv"))
        {
            PlayerPrefs.SetInt("nowLv", 1);
            PlayerPrefs.SetInt("playedLv", 0);
        }
        if (!PlayerPrefs.HasKey("ifVib"))
        {
            PlayerPrefs.SetInt("ifVib", 1);
            PlayerPrefs.SetInt("ifMusic", 1);
        }
        // When the total is missing, it is rebuilt by counting the per-level "s" keys before being
        // saved.
        if (!PlayerPrefs.HasKey("starCount"))
        {
            starCount = 0;
            CheckStarCount();
            PlayerPrefs.SetInt("starCount", starCount);
        }
        starCount = PlayerPrefs.GetInt("starCount");
        nowLv = PlayerPrefs.GetInt("nowLv");
        playedLv = PlayerPrefs.GetInt("playedLv");
        if (PlayerPrefs.GetInt("ifVib") == 1)
        {
            ifVib = true;
        } else
        {
            ifVib = false;
        }
        if (PlayerPrefs.GetInt("ifMusic") == 1)
        {
            ifMusic = true;
        } else
        {
            ifMusic = false;
        }
        // Music off pauses all audio through the listener, not just a music source.
        AudioListener.pause = !ifMusic;
    }

    private void CheckStarCount()
    {
        // Runs from 1 to `totalLv` inclusive, matching the 1-based level numbers used in the "s"
        // keys.
        for (int i = 1; i < LvInfo.totalLv + 1; i++)
        {
            if (PlayerPrefs.HasKey("s" + i.ToString()))
            {
                starCount += 1;
            }
        }
    }

    private void ClearStarCount()
    {
        for (int i = 1; i < LvInfo.totalLv + 1; i++)
        {
            if (PlayerPrefs.HasKey("s" + i.ToString()))
            {
                PlayerPrefs.DeleteKey("s" + i.ToString());
            }
        }
        PlayerPrefs.DeleteKey("starCount");
    }

    public void CountAStar()
    {
        // A level's star is counted once; winning it again leaves the key and total unchanged.
        if (!PlayerPrefs.HasKey("s" + nowLv.ToString()))
        {
            PlayerPrefs.SetInt("s" + nowLv.ToString(), 1);
            starCount += 1;
            PlayerPrefs.SetInt("starCount", starCount);
        }
    }

    public void CreateFood()
    {
        // Counts every spawn, the first included, and is reported per level in `GameWin`.
        failTimes += 1;
        if (nowFood)
        {
            Destroy(nowFood.gameObject);
        }
        // Worked example with `DropLimit` (-1,1): centre 0 + 2·r/2 − 0.5 gives x in [−0.5, 0.5) ×
        // `_W_half`, two units above the top edge.
        foodStartPos = new Vector3(((DropLimit.x + DropLimit.y) / 2 + (DropLimit.y - DropLimit.x) * Random.value / 2 -  (DropLimit.y - DropLimit.x) /4) * GameCameraSet._W_half, GameCameraSet._H_half + 2, 0);
        GameObject goFood = (GameObject)Resources.Load("Prefabs/Foods/" + FoodNameA[Random.Range(0, FoodNameA.Length)]);
        // The scale is set on the loaded prefab before instantiating, so the clone inherits it.
        goFood.transform.localScale = new Vector3(FoodSize, FoodSize, FoodSize);
        nowFood = Instantiate(goFood, foodStartPos, Quaternion.identity).GetComponent<SingleFood>();
        AimThrow._self.movePoint.transform.position = nowFood.transform.position;
        // The joint binds the food's base to the move point, so moving that point drags the food.
        nowFood._base.GetComponent<CharacterJoint>().connectedBody = AimThrow._self.movePoint;
        nowFood.SetDone();
        CheckFailTime();
        ShowFood();
    }

    private void CheckFailTime()
    {
        failADCount += 1;
        failHintCount += 1;
        if (failADCount > fail_times_Ad)
        {
            failADCount = 0;
            helper.UnionAds.Instance.ShowExpressInterstitialAd();
        }
        if (failHintCount > fail_times_Hint)
        {
            failHintCount = 0;
            LvChoose._self.ShowHintADBtn();
        }
    }

    void ShowFood()
    {
        chopstickFront.transform.DOLocalRotate(new Vector3(0, 0, 70), 0.5f, RotateMode.Fast);
        chopstickBack.transform.DOLocalRotate(new Vector3(0, 0, 65), 0.5f, RotateMode.Fast);
        // Input is only enabled when this tween completes, through `SetChopstickBool`.
        AimThrow._self.movePoint.DOMove(new Vector3(foodStartPos.x, 5.5f, 0), 0.5f).SetEase(Ease.OutQuad).onComplete = SetChopstickBool;
    }

    public void DorpFoodAni()
    {
        // Input stays blocked until the next `ShowFood` finishes.
        ifCanDo = false;
        AimThrow._self.movePoint.transform.DOMoveY(foodStartPos.y, 0.5f).SetEase(Ease.InBack);
        chopstickFront.transform.DOLocalRotate(new Vector3(0, 0, 65), 0.5f, RotateMode.Fast);
        // All three tweens last 0.5 s, so the callback on this one marks the end of the whole
        // animation.
        chopstickBack.transform.DOLocalRotate(new Vector3(0, 0, 70), 0.5f, RotateMode.Fast).onComplete = MaybeCreateFood;
    }

    void MaybeCreateFood()
    {
        // The flag is cleared before spawning so one request yields exactly one food.
        if (ifAniEndCreateFood)
        {
            ifAniEndCreateFood = false;
            CreateFood();
        }
    }

    void SetChopstickBool()
    {
        ifCanDo = true;
        AimThrow.ifCanMove = true;
        AimThrow.ifStartMove = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (ifGaming)
        {
            lvTime += Time.deltaTime;
        }
        if (Input.GetMouseButtonDown(0) && ifGaming)
        {
            AimThrow._self.StartAim();
        }
        // A release only counts after `ShowFood` has set `ifCanDo`, so releases during the
        // lowering animation are ignored.
        if (Input.GetMouseButtonUp(0) && ifGaming && ifCanDo) //如果接落期间松手
        {
            AimThrow._self.StopAim();
            ifCanDo = false;
            AimThrow.ifCanMove = false;
        }
    }

    public void GameWin()
    {
        helper.GoogleFirebase.AnalyticsLvTimes(nowLv, failTimes);
        helper.GoogleFirebase.AnalyticsLvTime(nowLv, Mathf.FloorToInt(lvTime));
        // Levels that grant a star start its animation here.
        if (ifPassLevelCanGetStar)
        {
            GetStar.endWin = true;
            GetStar._self.GetAStar(starPos, starSize);
        }
        // While GetStar's animation runs, the completion panel is not opened here; only `endWin`
        // is set.
        if (GetStar.ifStarAni)
        {
            GetStar.endWin = true;
            return;
        }
        LvComplete._self.GameWin();
    }

    public void ClearFood()
    {
        if (nowFood)
        {
            Destroy(nowFood.gameObject);
        }
    }

    public void ClearLevel()
    {
        // The current food is cleared only when a level exists.
        if(playingGame)
        {
            Destroy(playingGame);
            ClearFood();
        }
    }

    public void CreateLevel(int _lv)
    {
        helper.GoogleFirebase.AnalyticsLv(_lv);
        ResetLevelData();
        print("生成第" + _lv.ToString() + "关");
        // Level numbers are 1-based and mapped through `lvArray`; for example, level 3 loads "Lv"
        // + `lvArray[2]`.
        _lv = LvInfo.lvArray[_lv - 1];
        GameObject go = Instantiate((GameObject)Resources.Load("Prefabs/Lv/Lv" + _lv.ToString()), Vector3.zero, Quaternion.identity);
        go.SetActive(true);
        playingGame = go;
    }

    private void ResetLevelData()
    {
        GetStar.endWin = false;
        ifPassLevelCanGetStar = false;
        ifAlreadyGetStar = false;
        ifMutipleFood = false;
        if(mutipleFoodAList.Count > 0)
        {
            foreach(SingleFood tempFood in mutipleFoodAList)
            {
                if(tempFood.gameObject)
                {
                    Destroy(tempFood.gameObject);
                }
            }
            mutipleFoodAList.Clear();
        }
        FoodNameA = new string[]
        {
            "Egg",
            "Sausage",
            "Toast",
        };
        FoodSize = 1;
        DropLimit = new Vector2(-1, 1);
        ifStayCanWin = true;
        stayTimeToWin = 1;
        failHintCount = 0;
        // An ad due within five spawns is postponed: with a limit of 16 and a count of 13, the gap
        // is 3, so the count drops to 8. Max then keeps it from going negative.
        if (fail_times_Ad - failADCount < 5)
        {
            failADCount -= 5;
        }
        failADCount = Mathf.Max(failADCount, 0);
        failTimes = 0;
        lvTime = 0;
    }
}
