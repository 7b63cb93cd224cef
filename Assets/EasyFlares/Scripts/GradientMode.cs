/*
 * Lists the gradient shape options: Linear or Circular.
 */
namespace ch.zentafen.Flares
{
  public enum GradientMode
  {
    Linear,
    Circular,
  }
}
