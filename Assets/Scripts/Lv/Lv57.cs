/*
 * Turns this rigidbody toward the device's gyroscope attitude, keeping only the turn about y.
 * MainCtrl's stay-to-win check is allowed only while that angle lies outside 195–345 degrees.
 */
using UnityEngine;
using DG.Tweening;
public class Lv57 : MonoBehaviour
{
    public GameObject _euler;
    Quaternion _offset;
    void Awake()
    {
        Input.gyro.enabled = true;
    }
    void Start()
    {
        MainCtrl.ifStayCanWin = false;
        MainCtrl.stayTimeToWin = 1f;
        // Calibrates so the attitude at Start maps onto this object's starting rotation.
        _offset = transform.rotation * Quaternion.Inverse(Input.gyro.attitude);
    }
    void Update()
    {
        _euler.transform.localEulerAngles = (_offset * Input.gyro.attitude).eulerAngles;
        Vector3 _vec3 = _euler.transform.localEulerAngles;
        _vec3.x = 0;
        _vec3.z = 0;
        // (y + 90) * 1 - 90 leaves y unchanged.
        _vec3.y = (_vec3.y - -90) * 1 + -90;
        _euler.transform.localEulerAngles = _vec3;

        Quaternion.Slerp(transform.rotation, _euler.transform.rotation, 0.1f);
        // Moves 3% of the way toward the target each frame, so the turn lags the device.
        GetComponent<Rigidbody>().MoveRotation(Quaternion.Slerp(transform.rotation, _euler.transform.rotation, 0.03f));

        // Angles here lie in [0, 360), so this band is a turn of -165 to -15 degrees.
        if(_vec3.y<345 && _vec3.y>195)
        {
            MainCtrl.ifStayCanWin = false;
        }
        else
        {
            MainCtrl.ifStayCanWin = true;
        }
    }
}
