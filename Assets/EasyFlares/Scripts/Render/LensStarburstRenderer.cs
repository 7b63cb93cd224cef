/*
 * Starburst renderer: names the Easy Flares/Starburst shader ahead of the base setup and draws
 * through the shared rectangle renderer's Draw.
 */
using System;
using ch.zentafen.Flares.Persistence;

namespace ch.zentafen.Flares.Render {
    [Serializable]
    public class LensStarburstRenderer: RectangleFlareRenderer<LensStarburst> {

        public LensStarburstRenderer(LensStarburst styleElement)
            : base(styleElement) {
        }

        public override void Initialize(FlareStyle style, EasyFlares parent) {
            shaderName = "Easy Flares/Starburst";
            base.Initialize(style, parent);
        }
    }
}
