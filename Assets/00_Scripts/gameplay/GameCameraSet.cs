/*
 * Sizes the orthographic camera so that the visible width is always 9.46 world units, whatever the
 * screen shape. The half extents are published in static fields, which AimThrow uses for clamping.
 */
using UnityEngine;

public class GameCameraSet : MonoBehaviour
{
    public static float _W_half, _H_half;
    void Awake()
    {
        float screenAspect;
        screenAspect = (float)Screen.height / Screen.width;
        // orthographicSize is half the view height. For example, 1080×1920 gives aspect 1.778, a
        // size of 8.41 and _W_half = 8.41/1.778 = 4.73.
        GetComponent<Camera>().orthographicSize = screenAspect * 9.46f / 2f;
        _H_half = GetComponent<Camera>().orthographicSize;
        _W_half = GetComponent<Camera>().orthographicSize / screenAspect;
    }

    // Update is called once per frame
    void Update()
    {
        // The values are recomputed every frame, so a resize or rotation is picked up.
        float screenAspect;
        screenAspect = (float)Screen.height / Screen.width;
        GetComponent<Camera>().orthographicSize = screenAspect * 9.46f/2f;
        _H_half = GetComponent<Camera>().orthographicSize;
        _W_half = GetComponent<Camera>().orthographicSize / screenAspect;
    }
}
