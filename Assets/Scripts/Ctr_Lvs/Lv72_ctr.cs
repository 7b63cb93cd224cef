/*
 * Plays this object's AudioSource, which is fetched in Start, each time AssHit is called.
 */
using UnityEngine;

public class Lv72_ctr : MonoBehaviour
{
    AudioSource _sfx;

    void Start()
    {
        _sfx = GetComponent<AudioSource>();
    }

    public void AssHit()
    {
        _sfx.Play();
    }
}
