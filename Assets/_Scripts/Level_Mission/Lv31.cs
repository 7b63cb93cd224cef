/*
 * Scrolls this sprite's material texture horizontally by one offset unit per second, for a looping
 * motion.
 */
using UnityEngine;

public class Lv31 : MonoBehaviour
{
    public SpriteRenderer _img;
    private Vector2 _vec2;

    void Start()
    {
        _img = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        _vec2 = _img.material.mainTextureOffset;
        _vec2.x +=1*Time.deltaTime;
        _img.material.mainTextureOffset = _vec2;
    }
}
