/*
 * Holds the per-shape drawing data — mesh, material and property block, owning emitter, camera,
 * viewport position, scale, rotation, colours and layer — and declares an abstract Draw for
 * subclasses.
 */
using UnityEngine;

namespace ch.zentafen.Flares
{
    public abstract class FlareShape
    {
        internal abstract void Draw();
        internal Mesh Mesh;
        internal EasyFlares Parent;
        internal Camera RenderCamera;
        internal float Rotation;

        internal Material FlareMaterial;
        internal MaterialPropertyBlock MaterialProperties;
        internal Vector2 ViewportPosition;

        internal Vector2 Scale;
        internal Color Color;
        internal Color TintColor;

        internal int Layer;
    }
}
