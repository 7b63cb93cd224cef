/*
 * Lists the falloff options: Linear, Quadratic or None.
 */
namespace ch.zentafen.Flares
{
  public enum Falloff
  {
    Linear,
    Quadratic,
    None,
  }
}
