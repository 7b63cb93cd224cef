/*
 * Runs a gyroscope-tilt level. Device tilt is measured against the attitude at Start, then
 * clamped, scaled and smoothed. It drives a material's _Turn vector, the needle's height and the
 * black bar's height. Meanwhile a chain of tweens pops bubbles in and out one at a time. When the
 * needle's target list gains an entry, GoWin stops the bubbles and shows the end bubble. After
 * that tween, a win goes to MainCtrl if a game is still running.
 */
using UnityEngine;
using DG.Tweening;

public class Lv58 : MonoBehaviour
{
    public GameObject[] bubbleA;
    public GameObject bubbleEnd;
    public GameObject blackBar;
    int bubbleCount;
    public bool ifWin;
    public Needle _needle;
    MeshRenderer _meshRenderer;
    Quaternion _offset;
    Vector3 _vec3;
    float _turnX,_turnY;
    float _nowX, _nowY;
    float resetGyroTime;
    void Awake()
    {
        Input.gyro.enabled = true;
    }
    // Use this for initialization
    void Start()
    {
        bubbleCount = 0;
        BubbleIn();
        bubbleEnd.SetActive(false);
        ifWin = false;
        _meshRenderer = GetComponent<MeshRenderer>();
        _offset = transform.rotation * Quaternion.Inverse(Input.gyro.attitude);
        _nowX = _nowY = 0;
        resetGyroTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if(_needle.needleTargetList.Count > 0 && !ifWin)
        {
            GoWin();
        }
        _vec3 = (_offset * Input.gyro.attitude).eulerAngles;
        _turnX = _vec3.y;
        _turnY = _vec3.x;
        // Maps angles from [0, 360) to (-180, 180], e.g. 350 becomes -10.
        if (_turnX > 180)
        {
            _turnX -= 360;
        }
        if (_turnY > 180)
        {
            _turnY -= 360;
        }

        // Counts how long the tilt stays beyond 45 degrees of turn or 10 of pitch; ResetGyro
        // clears it.
        if (Mathf.Abs(_turnX) > 45 || Mathf.Abs(_turnY) > 10)
        {
            resetGyroTime += Time.deltaTime;
        }
        else
        {
            resetGyroTime = 0;
        }

        _turnX = Mathf.Clamp(_turnX, -45, 45);
        _turnY = Mathf.Clamp(_turnY, -10, 10);
        
            // Scales each clamped angle to [-0.5, 0.5] with the sign flipped, e.g. a turn of 45
            // gives -0.5 and a pitch of -5 gives 0.25.
            _turnX = -_turnX / 45 * 0.5f;
            _turnY = -_turnY / 10 * 0.5f;

        // Exponential smoothing moves 5% toward the target each frame, e.g. from 0 toward 0.5
        // gives 0.025 after one frame.
        _nowX = _turnX * 0.05f + _nowX * 0.95f;
        _nowY = _turnY * 0.05f + _nowY * 0.95f;
        _meshRenderer.material.SetVector("_Turn", new Vector4(-_nowX, _nowY,0,0));
        _vec3 = _needle.transform.position;
        // Keeps the needle between y = -8.1 and -7.1.
        _vec3.y = -7.6f - _nowY;
        _needle.transform.position = _vec3;
        blackBar.transform.position = new Vector3(0, _nowY * 4, 0);
    }

    void ResetGyro()
    {
        _offset = transform.rotation * Quaternion.Inverse(Input.gyro.attitude);
        resetGyroTime = 0;
    }

    /// <summary>
    /// BubbleIn and BubbleOut call each other through tween completions, forming an endless loop
    /// that stops once ifWin is set. Start's call advances from index 0, so index 1 shows first
    /// when there are two or more bubbles.
    /// </summary>
    void BubbleIn()
    {
        if (ifWin)
        {
            return;
        }
        bubbleA[bubbleCount].SetActive(false);
        bubbleCount++;
        // Wraps back to the first bubble after the last.
        if (bubbleCount == bubbleA.Length)
        {
            bubbleCount = 0;
        }
        bubbleA[bubbleCount].SetActive(true);
        bubbleA[bubbleCount].transform.position = new Vector3(bubbleA[bubbleCount].transform.position.x, 0, 0);
        bubbleA[bubbleCount].transform.localScale = Vector3.zero;
        // After a 1 s delay the bubble grows over 0.8 s, then BubbleOut starts.
        bubbleA[bubbleCount].transform.DOScale(0.9f, 0.8f).SetEase(Ease.OutBack).SetDelay(1).OnComplete(BubbleOut);
        bubbleA[bubbleCount].transform.DOLocalRotate(new Vector3(0, 0, 0), .8f, RotateMode.Fast).SetDelay(1);
    }

    void BubbleOut()
    {
        if (ifWin)
        {
            return;
        }
        // After a 1.5 s hold the bubble sinks to y = -20, then BubbleIn shows the next one.
        bubbleA[bubbleCount].transform.DOMoveY(-20, 0.8f).SetEase(Ease.InSine).SetDelay(1.5f).OnComplete(BubbleIn);
        bubbleA[bubbleCount].transform.DOLocalRotate(new Vector3(0, 0, Random.value * 360), .8f, RotateMode.Fast).SetDelay(1.5f);
    }

    void GoWin()
    {
        ifWin = true;
        for (int i = 0; i < bubbleA.Length; i++)
        {
            // Kills the pending tweens so no completion restarts the bubble loop.
            bubbleA[i].transform.DOKill();
            bubbleA[i].SetActive(false);
        }
        bubbleEnd.SetActive(true);
        bubbleEnd.transform.localScale = Vector3.zero;
        // The end bubble grows after a 2 s delay, and its completion leads to the win.
        bubbleEnd.transform.DOScale(0.6f, 0.8f).SetEase(Ease.OutBack).SetDelay(2).OnComplete(GoWinWin);
        blackBar.transform.DOScaleY(2, 0.6f).SetEase(Ease.InSine);
    }

    void GoWinWin()
    {
        if (MainCtrl.ifGaming)
        {
            MainCtrl._self.GameWin();
        }
    }
}
