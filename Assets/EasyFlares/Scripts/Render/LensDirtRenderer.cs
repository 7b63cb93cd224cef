/*
 * Renders a lens dirt element. It sets the dirt shader name before the base class sets up its
 * pooled material, keeps the dirt at viewport zero unless the element is dynamic, and adds the
 * element texture to the property block. It draws through the rectangle shape rather than
 * Graphics.DrawTexture.
 */
using System;
using ch.zentafen.Flares.Persistence;
using UnityEngine;

namespace ch.zentafen.Flares.Render {
    [Serializable]
    public class LensDirtRenderer: FlareBaseRenderer<LensDirt, RectangleShape> {

        [SerializeField]
        protected bool isDynamic = true;

        public LensDirtRenderer(LensDirt styleElement)
            : base(styleElement) {
        }

        public override void Initialize(FlareStyle style, EasyFlares parent) {
            // Set before base.Initialize so the name is in place when the base requests the pooled
            // material for this renderer.
            shaderName = "Easy Flares/Dirt";
            base.Initialize(style, parent);
        }

        public override void UpdateFlare(EasyFlares parent) {
            base.UpdateFlare(parent);
        }

        protected override Vector2 GetFlareViewportPosition(EasyFlares parent, bool secondary = false) {
            Vector2 result = Vector2.zero;
            // Static dirt leaves the translation in _OffsetScale equal to styleElement.Offset
            // alone, while dynamic dirt follows the flare.
            if(styleElement.IsDynamic) {
                result = secondary ? parent.SecondaryViewportPosition : parent.ViewportPosition;
            }
            return result;
        }

        internal override void SetShaderParameter(EasyFlares parent) {
            base.SetShaderParameter(parent);

            // The base returns early without a material, so this has to be checked again here.
            if(materialClone == null)
                return;

            // Added after the base has cleared and filled the block, so it is not wiped.
            materialProperties.SetTexture(_MainTex, styleElement.ElementTexture);
        }
        protected override void Draw(EasyFlares parent) {

            // The shape gets a fixed distance of zero and the style's TintColor, while the
            // intensity-scaled finalColor travels in the property block.
            if(ShouldRender(parent)) {
                shape.Parent = parent;
                shape.RenderCamera = parent.RenderCamera;
                shape.Distance = 0.0f;
                shape.Scale = styleElement.PreScale;
                shape.FlareMaterial = materialClone;
                shape.Rotation = styleElement.Rotation;
                shape.MaterialProperties = materialProperties;
                shape.TintColor = styleElement.TintColor;

                shape.Draw();
            }
        }


    }
}
