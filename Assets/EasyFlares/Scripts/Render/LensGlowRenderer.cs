/*
 * Glow renderer: names the Easy Flares/Glow shader ahead of the base setup and draws through the
 * shared rectangle renderer's Draw.
 */
using System;
using ch.zentafen.Flares.Persistence;

namespace ch.zentafen.Flares.Render {
    [Serializable]
    public class LensGlowRenderer: RectangleFlareRenderer<LensGlow> {

        public LensGlowRenderer(LensGlow styleElement)
            : base(styleElement) {
        }

        public override void Initialize(FlareStyle style, EasyFlares parent) {
            shaderName = "Easy Flares/Glow";
            base.Initialize(style, parent);
        }
    }
}
