/*
 * Lists nine grid anchors plus AtOffset, whose value is pinned at 10.
 */
namespace ch.zentafen.Flares
{
  public enum SamplingOrigin
  {
    TopLeft,
    TopCenter,
    TopRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    BottomLeft,
    BottomCenter,
    BottomRight,
    AtOffset = 10,
  }
}
