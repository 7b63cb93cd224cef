/*
 * Each contact from layer 9, at least 0.5s apart, spawns a food and raises the whale target by
 * 0.5. Update climbs the shader's "_Whale" value toward that target at 1 unit per second.
 */
using UnityEngine;
using DG.Tweening;

public class Lv76_trigger : MonoBehaviour
{
    private float _whale;
    private float targerWhale;
    private float timeCount;

    [SerializeField]
    private MeshRenderer whale;

    [SerializeField]
    private GameObject _finalCollider;

    // Start is called before the first frame update
    void Start()
    {
        timeCount = 0;

        _whale = -6;
        targerWhale = -6;
        whale.material.SetFloat("_Whale", -6);

        _finalCollider.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        timeCount += Time.deltaTime;
        // This only increments while below the target, so the value may overshoot by one frame's
        // step and then hold.
        if (_whale < targerWhale)
        {
            _whale += 1.0f * Time.deltaTime;
            whale.material.SetFloat("_Whale", _whale);
        }
        print("_Whale=" + _whale);
        print("targerWhale=" + targerWhale);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            if (timeCount > 0.5f)
            {
                timeCount = 0;
                MainCtrl._self.CreateFood();
                targerWhale += 0.5f;
                // Starting from -6, this takes twelve qualifying contacts (12 × 0.5 = 6).
                if (targerWhale >= 0)
                {
                    _finalCollider.SetActive(true);
                }
            }


        }
    }
}
