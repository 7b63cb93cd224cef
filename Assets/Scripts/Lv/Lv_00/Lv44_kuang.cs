/*
 * Plays the attached AudioSource when a layer-9 object hits this one, without restarting a clip
 * already playing.
 */
using UnityEngine;

public class Lv44_kuang : MonoBehaviour
{
    AudioSource _kuangSFX;
    // Start is called before the first frame update
    void Start()
    {
        _kuangSFX = GetComponent<AudioSource>();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == 9)
        {
            if (!_kuangSFX.isPlaying)
            {
                _kuangSFX.Play();
            }
        }
    }
}
