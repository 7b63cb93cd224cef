using System;

namespace ch.zentafen.Flares.Render {
    /// <summary>
    /// Draws a rectangle with the element texture and the renderer's property block; the shader places it by _OffsetScale.
    /// Used by the glow and the starburst.
    /// </summary>
    [Serializable]
    public abstract class RectangleFlareRenderer<T>: FlareBaseRenderer<T, RectangleShape>
        where T: LensFlareBase {

        protected RectangleFlareRenderer(T styleElement)
            : base(styleElement) {
        }

        protected override void Draw(EasyFlares parent) {

            if(ShouldRender(parent)) {
                // The element texture goes into this renderer's property block on each draw rather
                // than onto the material. Only scale is set here.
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
