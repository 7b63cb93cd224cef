using ch.zentafen.Flares.Persistence;

namespace ch.zentafen.Flares
{
	/// <summary>
	/// Every method receives the owning EasyFlares, so the interface itself needs no stored parent
	/// reference.
	/// </summary>
	public interface IFlareRenderer
	{
    /// <summary>
    /// Name of the shader used by the renderer.
    /// </summary>
    string ShaderName { get; }

    /// <summary>
    /// Updates the flare.
    /// </summary>
		void UpdateFlare(EasyFlares parent);

    /// <summary>
    /// Draws a flare.
    /// </summary>
		void DrawFinalFlare(EasyFlares parent);

    /// <summary>
    /// Initializes the renderer with a specific flare profile
    /// </summary>
		void Initialize(FlareStyle style, EasyFlares parent);
	}
}
