/*
 * Lists render setups; RectangleShape draws an extra copy only under VR.
 */
namespace ch.zentafen.Flares
{
  public enum RenderMode
  {
    Standard,
    MultiCamera,
    VR,
  }
}
