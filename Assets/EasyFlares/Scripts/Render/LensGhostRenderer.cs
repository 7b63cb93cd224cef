/*
 * Renders a procedural ghost with the Easy Flares/Ghost shader through one PolygonShape that is
 * reused on every draw. When ShouldRender passes, Draw refreshes all of the shape's inputs from
 * the style element, the parent and the base renderer's computed values, then draws it.
 */
using System;
using ch.zentafen.Flares.Persistence;
using UnityEngine;

namespace ch.zentafen.Flares.Render {
    [Serializable]
    public class LensGhostRenderer: FlareBaseRenderer<LensGhostProcedural, PolygonShape> {

        public LensGhostRenderer(LensGhostProcedural styleElement)
            : base(styleElement) {
        }

        public override void Initialize(FlareStyle style, EasyFlares parent) {
            // Set ahead of the base call so the shader name is in place during the base setup.
            shaderName = "Easy Flares/Ghost";
            base.Initialize(style, parent);
        }

        protected override void Draw(EasyFlares parent) {

            if(ShouldRender(parent)) {
                shape.Parent = parent;
                shape.RenderCamera = parent.RenderCamera;
                shape.Sides = styleElement.edges;
                shape.AxisPosition = styleElement.axisPosition;
                shape.ViewportPosition = GetFlareViewportPosition(parent);
                shape.Scale = GetScaleFalloff(parent);
                shape.FlareMaterial = materialClone;
                // rotateToCenter picks computedRotation over the style's fixed Rotation.
                shape.Rotation = styleElement.rotateToCenter ? computedRotation : styleElement.Rotation;
                shape.MaterialProperties = materialProperties;
                shape.TintColor = styleElement.TintColor;

                shape.Draw();
            }
        }
    }
}
