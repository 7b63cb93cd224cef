/*
 * Gives the background a random "_Hue" from 0 up to 360 on every collision.
 */
using UnityEngine;
using DG.Tweening;

public class Lv69 : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer _BG;

    private void OnCollisionEnter(Collision collision)
    {
        _BG.material.SetFloat("_Hue", Random.value * 360);
    }
}
