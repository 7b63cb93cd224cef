/*
 * Delegate signature that receives the LensFlareBase raising the notification.
 */
namespace ch.zentafen.Flares
{
  public delegate void PropertyChangedHandler(LensFlareBase sender);
}
