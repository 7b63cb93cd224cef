using UnityEngine;
using UnityEngine.Rendering;

public class PostProcessingCtr : MonoBehaviour
{
    private Volume _volume;
    private bool ifFirst;

    // Start is called before the first frame update
    void Start()
    {
        _volume = GetComponent<Volume>();
        // Starts off until Update sees gaming begin.
        _volume.enabled = false;
        ifFirst = true;
    }

    // Update is called once per frame
    void Update()
    {
        // On only while gaming without a star animation; enabled is written only when this
        // changes.
        if (_volume.enabled != (MainCtrl.ifGaming && !GetStar.ifStarAni))
        {
            _volume.enabled = MainCtrl.ifGaming && !GetStar.ifStarAni;
        }
    }
}
