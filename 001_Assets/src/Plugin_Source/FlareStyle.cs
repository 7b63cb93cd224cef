using ch.zentafen.Flares;

namespace ch.zentafen.Flares.Persistence
{
	internal delegate void OnFlareStyleChanged(FlareStyle style);
}
