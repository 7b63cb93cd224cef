/*
 * Draws a cubic Bézier curve through a LineRenderer. Four lineDots give the start point, two
 * control points and the end point. The curve is sampled again every frame, so it follows the dots
 * as they move.
 */
using UnityEngine;

public class LineSetting : MonoBehaviour
{
    public GameObject[] lineDots;//线的点
    LineRenderer _line;
    public float smooth;//平滑度
    // Start is called before the first frame update
    private void Start()
    {
        _line = GetComponent<LineRenderer>();
        // Makes smooth+1 slots. For example, smooth 10 gives 11 points, at t = 0, 0.1, … 1.
        _line.positionCount = Mathf.FloorToInt(smooth + 1f);
    }
    void Update()
    { 
        for (int i = 0; i <= smooth; i++)
        {
            // i / smooth runs t from 0 to 1, so the first and last points sit exactly on
            // lineDots[0] and lineDots[3].
            _line.SetPosition(i, CalculateCubicBezierPoint(i / smooth,
                    lineDots[0].transform.position,
                    lineDots[1].transform.position,
                    lineDots[2].transform.position,
                    lineDots[3].transform.position)
               );
        }
    }
    Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;
        // Bernstein form: (1−t)³p0 + 3(1−t)²t p1 + 3(1−t)t² p2 + t³p3. For example, t = 0.5 weighs
        // the four points 1/8, 3/8, 3/8, 1/8.
        return uuu * p0 +
        3 * uu * t * p1 +
        3 * u * tt * p2 +
        ttt * p3;
    }
}
