/*
 * Drives a looping day-night scene from one running clock, totalTime. That clock sets the bloom,
 * the sun and moon paths, the sky shader and the alpha of the night sprites. Two city layers
 * scroll and wrap, a far layer scrolls at half speed, and the rigidbody wanders endlessly.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class Lv27 : MonoBehaviour
{

    public GameObject city_L,  city_R, city_s, sun_moon;
    public GameObject sun,moon;
    public Rigidbody ren;

    public float dayTime;
    private float totalTime;

    public Material skyShader;
    public SpriteRenderer[] nightSprites;
    public float aDay;

    private Volume v;
    private Bloom b;

    private Vector3 _pos;
    private Color _color;

    public float speedA;

    void Start()
    {
        speedA = 15;
        dayTime = 0;

        aDay = 6;

        v = GetComponent<Volume>();
        v.profile.TryGet(out b);
        b.intensity.value = 0.1f;

        MoveRen();
    }

    void Update()
    {
        totalTime += Time.deltaTime;

        // Ping-pongs from 0 to 1 and back over aDay; with aDay 6, times 1.5, 3 and 4.5 give 0.5, 1
        // and 0.5.
        dayTime = Mathf.PingPong(totalTime, aDay/2) /aDay *2;
        // Squaring makes the bloom rise slowly, from 0 at dayTime 0 up to 10 at dayTime 1.
        b.intensity.value = dayTime * dayTime * 10;

        // Traces an ellipse 4 wide and 6 tall centred at (0,-6), one lap per aDay, starting at
        // (0,0); the moon is half a lap behind, on the opposite side.
        sun.transform.position = new Vector3(-Mathf.Sin(totalTime*Mathf.PI/aDay*2) * 4, Mathf.Cos(totalTime * Mathf.PI / aDay*2) * 6- 6, 0);
        moon.transform.position = new Vector3(-Mathf.Sin((totalTime+ aDay/2) * Mathf.PI / aDay*2) * 4, Mathf.Cos((totalTime + aDay / 2) * Mathf.PI / aDay*2) * 6 - 6, 0);

        skyShader.SetFloat("_DayTime", totalTime / aDay * 2);

        _pos = city_L.transform.position;
        _pos.x -= speedA * Time.deltaTime;
        // Moving back by twice 20.48 makes the two tiles leapfrog each other into a seamless loop.
        if (_pos.x < -20.48f)
        {
            _pos.x += 2 * 20.48f;
        }
        city_L.transform.position = _pos;

        _pos = city_R.transform.position;
        _pos.x -= speedA * Time.deltaTime;
        if (_pos.x < -20.48f)
        {
            _pos.x += 2 * 20.48f;
        }
        city_R.transform.position = _pos;


        _pos = city_s.transform.position;
        // Half speed gives parallax, and the layer snaps to a fixed x rather than wrapping by its
        // width.
        _pos.x -= speedA * Time.deltaTime * 0.5f;
        if (_pos.x < ( - 28.85f))
        {
           _pos.x = 9.50f;
        }
        city_s.transform.position = _pos;

        for (int i = 0; i < nightSprites.Length; i++)
        {
            _color = nightSprites[i].color;
            _color.a = dayTime;
            nightSprites[i].color = _color;
        }
    }
    private void MoveRen()
    {
        // Each one-second move to a random x in [-1,1] reschedules itself on completion, so the
        // wandering never stops.
        ren.DOMoveX(Random.value * 2 - 1, 1).SetEase(Ease.InOutSine).onComplete = MoveRen;
    }
}
