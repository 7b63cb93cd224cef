/*
 * Spawns a copy of one of three prefabs when something collides with this object, at most once per
 * five seconds, cycling through them in order and launching each with a random pose, a growing
 * scale and a random push.
 */
using UnityEngine;
using DG.Tweening;

public class Lv47 : MonoBehaviour
{
    public GameObject _f1;
    public GameObject _f2;
    public GameObject _f3;
    GameObject[] _fArray;
    public Transform _parent;

    int _i;
    float _timeCount;

    // Start is called before the first frame update
    void Start()
    {
        _fArray = new GameObject[3];
        _fArray[0] = _f1;
        _fArray[1] = _f2;
        _fArray[2] = _f3;
        _i = 0;
        _timeCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        _timeCount += Time.deltaTime;
    }


    private void OnCollisionEnter(Collision collision)
    {
        // _timeCount starts at 0 in Start, so the first spawn needs five seconds after Start; each
        // spawn resets the wait.
        if(_timeCount > 5)
        {
            // _i % 3 picks _f1, _f2, _f3, _f1 for hits 0, 1, 2, 3.
            GameObject _f = Instantiate(_fArray[_i % 3],Vector3.zero,Quaternion.identity,_parent);
            _i++;
            _timeCount = 0;
            // x falls in [-0.5, 0.5), y in [-2, -1), and the tilt in [-45, 45) degrees.
            _f.transform.position = new Vector3(Random.value - 0.5f, -2+Random.value, 0);
            _f.transform.localEulerAngles = new Vector3(0,0,Random.value*90-45);
            // The scale starts at zero and grows elastically to 0.7–0.85 over 1.5 s.
            _f.transform.localScale = Vector3.zero;
            _f.transform.DOScale(0.7f + Random.value*0.15f, 1.5f).SetEase(Ease.OutElastic);
            _f.GetComponent<Rigidbody>().velocity = new Vector3(Random.value*15 - 7.5f,2,0);
            _f.GetComponent<Rigidbody>().angularVelocity = new Vector3(0,0,Random.value*5-2.5f);

        }
    }
}
