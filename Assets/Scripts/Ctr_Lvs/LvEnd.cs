/*
 * Runs the ending sequence. It waits for MainCtrl.ifGaming, animates the logo and the copy
 * material's "_Offset", then reveals three groups of letter bodies. CharOut counts letters leaving
 * the border and reveals the next group at fixed totals, ending with the bubble. GoAlert, reached
 * from the bubble, asks for iOS notification permission in a coroutine.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Unity.Notifications.iOS;

public class LvEnd : MonoBehaviour
{
    AudioSource bgm;

    public GameObject _logo;

    public MeshRenderer _copy;

    public static LvEnd _self;

    public GameObject _copy1, _copy2, _copy3, _endBubble;

    private int charCount;

    private bool ifFirst;

    // Start is called before the first frame update
    void Start()
    {
        ifFirst = true;

        bgm = GetComponent<AudioSource>();
        _logo.SetActive(false);
        _copy.material.SetFloat("_Offset", 1);

        // _self is only assigned here, so callers reaching LvEnd._self before this Start would not
        // find this instance.
        _self = this;

        charCount = 0;
        _copy1.SetActive(false);
        _copy2.SetActive(false);
        _copy3.SetActive(false);

        _endBubble.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (ifFirst)
        {
            if (MainCtrl.ifGaming)
            {
                ifFirst = false;

                StartLevel();
            }
        }
    }

    void StartLevel()
    {
        _logo.SetActive(true);

        bgm.Play();

        _logo.transform.DOScale(2, 8.5f).SetEase(Ease.OutBounce).From();

        _logo.GetComponent<SpriteRenderer>().DOFade(0, 2.5f).SetDelay(6);

        _copy.material.DOFloat(0.1f, "_Offset", 7).SetEase(Ease.OutBounce).SetDelay(0);
        // This tween starts after the 7s delay, just as the first one ends, so the two never fight
        // over "_Offset". Its completion is the only thing that shows the first letters.
        _copy.material.DOFloat(-0.03f, "_Offset", 1.6f).SetEase(Ease.OutQuad).SetDelay(7).onComplete = ShowCopy1;
    }

    public void CharOut()
    {
        charCount ++;

        // The counts must match exactly, so each reveal fires once: the 3rd letter out shows
        // copy2, the 7th copy3 and the 13th the bubble.
        switch (charCount)
        {
            case 3:
                ShowCopy2();
                break;
            case 7:
                ShowCopy3();
                break;
            case 13:
                ShowBubble();
                break;
        }
    }

    void ShowCopy1()
    {
        _copy1.SetActive(true);

        //一个个字扔出来
        int _i = 0;
        // Each letter pops from zero to a random 0.8–1.2 scale, staggered 0.1s apart. It gets a
        // drift of at most 0.05 per axis and a z spin of at most 0.5.
        foreach(Rigidbody _rig in _copy1.GetComponentsInChildren<Rigidbody>())
        {
            _rig.transform.localScale = Vector3.zero;
            _rig.transform.DOScale(0.8f + Random.value * 0.4f, 0.5f).SetEase(Ease.OutSine).SetDelay(0.1f * _i);
            _i ++;
            _rig.velocity = new Vector3(Random.value - 0.5f, Random.value - 0.5f, 0) * 0.1f;
            _rig.angularVelocity= new Vector3(0, 0, Random.value - 0.5f);
        }
    }
    void ShowCopy2()
    {
        _copy2.SetActive(true);

        //一个个字扔出来
        int _i = 0;
        foreach (Rigidbody _rig in _copy2.GetComponentsInChildren<Rigidbody>())
        {
            _rig.transform.localScale = Vector3.zero;
            _rig.transform.DOScale(0.8f + Random.value * 0.4f, 0.5f).SetEase(Ease.OutSine).SetDelay(0.1f * _i);
            _i++;
            _rig.velocity = new Vector3(Random.value - 0.5f, Random.value - 0.5f, 0) * 0.1f;
            _rig.angularVelocity = new Vector3(0, 0, Random.value - 0.5f);
        }
    }
    void ShowCopy3()
    {
        _copy3.SetActive(true);

        //一个个字扔出来
        int _i = 0;
        foreach (Rigidbody _rig in _copy3.GetComponentsInChildren<Rigidbody>())
        {
            _rig.transform.localScale = Vector3.zero;
            _rig.transform.DOScale(0.8f + Random.value * 0.4f, 0.5f).SetEase(Ease.OutSine).SetDelay(0.1f * _i);
            _i++;
            _rig.velocity = new Vector3(Random.value - 0.5f, Random.value - 0.5f, 0) * 0.1f;
            _rig.angularVelocity = new Vector3(0, 0, Random.value - 0.5f);
        }
    }
    void ShowBubble()
    {
        _endBubble.SetActive(true);
        // From() makes the bubble grow from zero to its set scale.
        _endBubble.transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack);
    }
    public void GoAlert()
    {
        // Outside an iPhone player, this does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            StartCoroutine("IosRequestAuthorization");
        }
    }

    IEnumerator IosRequestAuthorization()
    {
        AuthorizationOption option = AuthorizationOption.Alert | AuthorizationOption.Badge | AuthorizationOption.Sound;
        // Requests alert, badge and sound permission without registering for remote notifications.
        // The using block disposes the request once it finishes.
        using (AuthorizationRequest request = new AuthorizationRequest(option, false))
        {
            // Polls once per frame until the system answers, then logs the result.
            while (!request.IsFinished)
            {
                yield return null;
            }
            print("通知权限: finished " + request.IsFinished + ", granted " + request.Granted + ", error " + request.Error);
        }
    }


}
