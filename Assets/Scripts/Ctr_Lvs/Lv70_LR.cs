using UnityEngine;
using DG.Tweening;

public class Lv70_LR : MonoBehaviour
{
    [SerializeField]
    private Lv70_ctr _ctr;

    [SerializeField]
    private int ifLeft;//-1,1

    private float timeCount;


    // Start is called before the first frame update
    void Start()
    {
        timeCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timeCount += Time.deltaTime;
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Any collision counts, but it moves the nose at most once per second. The timer resets
        // only when a move fires.
        if (timeCount > 1)
        {
            timeCount = 0;
            _ctr.ChangeNose(ifLeft);
        }
    }
}
