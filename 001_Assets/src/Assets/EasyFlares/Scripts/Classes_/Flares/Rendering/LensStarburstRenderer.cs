using System;
using ch.zentafen.Flares.Persistence;

namespace ch.zentafen.Flares.Render {
    [Serializable]
    public class LensStarburstRenderer: FlareBaseRenderer<LensStarburst, RectangleShape> {

        public LensStarburstRenderer(LensStarburst styleElement)
            : base(styleElement) {
        }

        public override void Initialize(FlareStyle style, EasyFlares parent) {
            shaderName = "Easy Flares/Starburst";
            base.Initialize(style, parent);
        }

        protected override void Draw(EasyFlares parent) {

            if(ShouldRender(parent)) {
                materialProperties.SetTexture(_MainTex, styleElement.ElementTexture);
                shape.Parent = parent;
                shape.RenderCamera = parent.RenderCamera;
                shape.Scale = GetScaleFalloff(parent);
                shape.FlareMaterial = materialClone;
                shape.MaterialProperties = materialProperties;

                shape.Draw();
            }
        }
    }
}
