/*
 * Lists four occlusion options, from None through Simple and Accurate to Realistic.
 */
namespace ch.zentafen.Flares
{
  public enum OcclusionMode
  {
    None,
    Simple,
    Accurate,
    Realistic,
  }
}
