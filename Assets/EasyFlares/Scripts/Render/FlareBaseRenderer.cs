using System;
using ch.zentafen.Flares.Persistence;
using UnityEngine;

namespace ch.zentafen.Flares.Render {
    /// <summary>
    /// Implements the base behaviour for all types of lens flares.
    /// </summary>
    public abstract class FlareBaseRenderer<T, S>: IFlareRenderer
        where T: LensFlareBase
        where S: FlareShape, new() {
        /// <summary>
        /// The render vector of this lens flare. 
        /// </summary>
        protected Vector2 viewportPosition;

        /// <summary>
        /// The material of this type of lens flare that is used to draw with Graphics.DrawTexture. 
        /// </summary>
        [SerializeField]
        protected Material flareMaterial;

        /// <summary>
        /// Despite the name, this comes from FlareLibrary and is shared by every renderer using the
        /// same shader, so values set on it do not stay per flare.
        /// </summary>
        internal Material materialClone;
        internal float haloNoiseAmp;
        internal float haloNoiseFreq;

        [SerializeField]
        protected string flareName;

        /// <summary>
        /// The flare style associated with this flare.
        /// </summary>
        [SerializeField]
        public FlareStyle style;

        internal MaterialPropertyBlock materialProperties;
        internal int _TintColor;
        internal int _LensColorTex;
        internal int _EnableMask;
        internal int _Mask;
        internal int _RotationValues;
        internal int _GradientMode;
        internal int _OffsetScale;
        internal int _SampleOffsetScale;
        internal int _MainTex;

        /// <summary>
        /// A numerical value that identifies a flare. This can be used for      
        /// lookups or linking of assets such as materials to a specific flare.  
        /// </summary>
        [SerializeField]
        protected int id;

        /// <summary>
        /// The type of T this FlareBaseRenderer instance is linked to.
        /// </summary>
        protected T styleElement;

        /// <summary>
        /// The final rotation that is applied to flares that update their 
        /// rotation value automatically in the scripting layer e.g. rotateToCenter.
        /// </summary>
        protected float computedRotation;

        /// <summary>
        /// The intensity of this flare after distance and occlusion correction.
        /// </summary>
        protected float finalIntensity;

        /// <summary>
        /// The final color that will be applied to the flare. TintColor.a will be used as overall multiplier (HDR tinting).
        /// </summary>
        protected Color finalColor;

        /// <summary>
        /// A readable descriptive name for this flare - used in the style editor.
        /// </summary>
        public string DisplayName = string.Empty;

        /// <summary>
        /// A human readable string identifying this flare - used in the style editor.
        /// </summary>
        public string Name { get { return flareName; } set { flareName = value; } }

        /// <summary>
        /// A numerical value that identifies a flare. This can be used for      
        /// lookups or linking of assets such as materials to a specific flare.  
        /// </summary>
        public int ID { get { return id; } set { id = value; } }

        public string ShaderName {
            get {
                return shaderName;
            }
            private set {
                shaderName = value;
            }
        }

        /// <summary>
        /// The associated flare shape instance that retrieves mesh data and 
        /// passes information to used material instances.
        /// </summary>
        protected S shape = new S();
        /// <summary>
        /// Key for the FlareLibrary pool and the name passed to Shader.Find.
        /// </summary>
        internal string shaderName = "Easy Flares/Simple";
        internal float haloEvolution = 1.0f;

        /// <summary>
        /// The offset / translation of this flare in viewport space - x and y component are only affected by distortion.
        /// </summary>
        [SerializeField]
        internal Vector2 offset = new Vector2(0.0f, 0.0f);

        /// <summary>
        /// Creates a renderer linked to the provided style element.
        /// </summary>
        public FlareBaseRenderer(T styleElement) {
            this.styleElement = styleElement;
        }

        protected bool IsLinearColorSpace {
            get {
                ColorSpace colorSpace = QualitySettings.activeColorSpace;
                return colorSpace == ColorSpace.Linear;
            }
        }

        /// <summary>
        /// Computes the flare viewport position. This is necessary for flare types that allow per flare element screen translations.
        /// </summary>
        /// <param name="parent">Supplies some flare information.</param>
        /// <returns>
        /// A vector describing screen space offset (position) offset.
        /// </returns>
        protected virtual Vector2 GetFlareViewportPosition(EasyFlares parent, bool secondary = false) {
            // secondary picks the position for the second render camera.
            Vector2 result = secondary ? parent.SecondaryViewportPosition : parent.ViewportPosition;
            return result;
        }

        protected float OverallIntensity {
            get;
            private set;
        }

        protected virtual float GetAspectCorrection(EasyFlares parent) {
            float result = 1;

            // Without a parent or element the correction is 1. AutoAspect multiplies distortion.x
            // by the camera aspect, so 16:9 with a distortion of 1 gives 1.78.
            if(parent != null && styleElement != null) {
                Camera camera = parent.RenderCamera;
                result = parent.AutoAspect ? camera.aspect * styleElement.distortion.x : styleElement.distortion.x;
            }


            return result;
        }


        /// <summary>
        /// Generates a random flare id that can be used to store and load flare specific data.
        /// </summary>
        public virtual void InitPropertyIDs() {

            // 0 means unassigned. Random.Range excludes int.MaxValue and can itself return 0, in
            // which case the id is drawn again on the next call.
            if(id == 0) {
                id = UnityEngine.Random.Range(0, int.MaxValue);
            }

            // These IDs must be set before SetShaderParameter or Draw read the fields, which
            // otherwise stay 0.
            _TintColor = Shader.PropertyToID("_TintColor");
            _LensColorTex = Shader.PropertyToID("_LensColorTex");
            _EnableMask = Shader.PropertyToID("_EnableMask");
            _Mask = Shader.PropertyToID("_Mask");
            _RotationValues = Shader.PropertyToID("_RotationValues");
            _GradientMode = Shader.PropertyToID("_GradientMode");
            _OffsetScale = Shader.PropertyToID("_OffsetScale");
            _SampleOffsetScale = Shader.PropertyToID("_SampleOffsetScale");
            _MainTex = Shader.PropertyToID("_MainTex");

        }

        protected const string LINEAR_SPACE = "_LINEAR_SPACE";

        internal bool ShouldRender(EasyFlares parent) {
            // Being in front is always required. Elements that ignore occlusion draw even when
            // their alpha is near zero.
            return (parent.IsInFront && ShouldBeRendered) || !styleElement.UseOcclusion && parent.IsInFront;
        }

        internal bool ShouldBeRendered {
            get {
                return !Mathf.Approximately(finalColor.a, 0.0f);
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public virtual void Initialize(FlareStyle style, EasyFlares parent) {

            // With no style, neither the material nor the property block is created.
            if(style == null) {
                return;
            }

            // Fetched only once. The keyword follows the project colour space and is set on the
            // shared pooled material.
            if(materialClone == null && FlareLibrary.Instance != null) {
                materialClone = FlareLibrary.Instance.GetPooledMaterial(this, style != null ? style.Force_SM_2_0 : false);
                bool isLinear = QualitySettings.activeColorSpace == ColorSpace.Linear;
                if(isLinear) {
                    materialClone.EnableKeyword(LINEAR_SPACE);
                } else {
                    materialClone.DisableKeyword(LINEAR_SPACE);
                }
            }

            // A new block on every call discards any values set before.
            materialProperties = new MaterialPropertyBlock();
            InitPropertyIDs();
        }

        /// <summary>
        /// Updates this Flare instance to reflect the current state of the style. This enables live updates in edit mode.
        /// </summary>
        public virtual void UpdateFlare(EasyFlares parent) {

            shape.Layer = parent.Layer;

            if(style == null) {
                style = parent.Style;
            }

            // Alpha carries the smoothed intensity from earlier updates and starts at 0, so only
            // RGB is taken from TintColor; its alpha is discarded.
            float alpha = finalColor.a;
            finalColor = styleElement.TintColor;
            finalColor.a = alpha;

            if(styleElement.rotateToCenter) {
                Vector2 screenCenter = new Vector2(0.5f, 0.5f);
                var dir = screenCenter - parent.ViewportPosition;
                // Vector2.Angle is unsigned (0 to 180 degrees), and the sign of dir.y makes it
                // signed. An emitter at (1, 0.5) points left and gives 180.
                float angle = Vector2.Angle(Vector2.right, dir);
                angle = dir.y < 0 ? -angle : angle;
                computedRotation = angle * styleElement.RotationDamp;
            }

            float occlusionFactor = styleElement.useOcclusion ? parent.OcclusionFactor : 1.0f;
            // The curve is sampled at 1 - factor: with the default curve, a factor of 1 gives 1
            // and a factor of 0 gives 0.
            occlusionFactor = styleElement.falloffOcclusion.Evaluate(1.0f - occlusionFactor);
            OverallIntensity = GetTriggeredIntensity(parent) * styleElement.Intensity * GetIntensityFalloff(parent) * occlusionFactor;
            if(styleElement.limitIntensity) {
                // When occluded with occlusion on, the floor becomes the occlusion factor instead
                // of minIntensity. Max is applied last, so a floor above maxIntensity wins.
                float minIntensity = styleElement.useOcclusion && parent.IsOccluded ? parent.OcclusionFactor : styleElement.minIntensity;
                finalIntensity = Mathf.Max(Mathf.Min(OverallIntensity, styleElement.maxIntensity), minIntensity);
            } else {
                finalIntensity = OverallIntensity;
            }

            // Applied after clamping, so opacity can take the result below the floor.
            finalIntensity *= parent.Opacity;

            // Moves alpha a DampingFactor fraction toward the target on each update; 0.1 closes a
            // tenth of the gap.
            if(parent.SmoothFade)
                finalColor.a = Mathf.Lerp(finalColor.a, finalIntensity, parent.DampingFactor);
            else
                finalColor.a = finalIntensity;

        }

        internal static bool HasValue(float value) {
            return !float.IsNaN(value) && !float.IsInfinity(value);
        }

        /// <summary>
        /// Computes the intensity for one FlareStyleElement instance depending on how close it is to the viewport origin.
        /// </summary>
        /// <param name="parent">Supplies flare information.</param>
        /// <returns>
        /// A multiplier for the intensity for the flare element.
        /// </returns>
        internal float GetTriggeredIntensity(EasyFlares parent) {
            float posX = parent.ViewportPosition.x;
            float posY = parent.ViewportPosition.y;

            float intensityTriggerX = 1.0f;
            float intensityTriggerY = 1.0f;
            // A NaN or infinite viewport position skips both curves and yields 1.
            if(FlareBaseRenderer<T, S>.HasValue(posX) && FlareBaseRenderer<T, S>.HasValue(posY)) {
                intensityTriggerX = styleElement.FalloffHorizontal.Evaluate(posX);
                intensityTriggerY = styleElement.FalloffVertical.Evaluate(posY);
            }

            float overall = intensityTriggerX * intensityTriggerY;

            return overall;
        }

        internal float GetFalloffFactor(EasyFlares parent, Falloff falloff) {
            // None yields 1, Linear gives |end - start| / distance, and Quadratic divides by
            // distance squared: a difference of 1 at distance 10 gives 0.1 or 0.01. Equal scales
            // give 0, and a distance of 0 with a nonzero difference gives infinity.
            float sizediff = Mathf.Abs(styleElement.EndScale - styleElement.StartScale);
            float correctionByFalloff = 1.0f;
            if(falloff == Falloff.Linear) {
                correctionByFalloff = sizediff / parent.Distance;
            } else if(falloff == Falloff.Quadratic) {
                correctionByFalloff = sizediff / (parent.Distance * parent.Distance);
            }

            return correctionByFalloff;
        }

        internal Vector2 GetScaleFalloff(EasyFlares parent) {
            // Uses the raw OcclusionFactor, not the falloffOcclusion curve applied to intensity.
            float scaleFalloff = GetFalloffFactor(parent, styleElement.scaleFalloff) * GetTriggeredIntensity(parent) * (styleElement.useOcclusion ? parent.OcclusionFactor : 1.0f);
            return new Vector2(scaleFalloff * styleElement.preScale.x, scaleFalloff * styleElement.preScale.y);
        }

        internal float GetIntensityFalloff(EasyFlares parent) {
            float intensityFalloffFactor = GetFalloffFactor(parent, styleElement.intensityFalloff);
            return intensityFalloffFactor;
        }

        internal virtual void SetShaderParameter(EasyFlares parent) {

            if(materialClone == null)
                return;

            // Cleared so a lens colour texture from an earlier frame does not linger once it is
            // removed.
            materialProperties.Clear();
            // The built-in white texture is never set as the lens colour texture.
            if(styleElement.lensColorTexture != null && styleElement.lensColorTexture.GetInstanceID() != Texture2D.whiteTexture.GetInstanceID()) {
                materialProperties.SetTexture(_LensColorTex, styleElement.lensColorTexture);
            }

            // If the lens flare color space is linear but our render space is not we need to convert
            // the color with a gamma function.
            materialProperties.SetColorAL(_TintColor, finalColor);
            // Shader flags are passed as 1 or 0.
            materialProperties.SetFloat(_EnableMask, styleElement.enableMask ? 1.0f : 0.0f);
            materialProperties.SetVector(_Mask, new Vector4(styleElement.maskSmooth, styleElement.innerMaskRadius, styleElement.outerMaskRadius, styleElement.invertMask ? 1.0f : 0.0f));
            // x holds the rotation speed and y the angle: the computed angle when rotating to
            // centre, otherwise the stored rotation.
            materialProperties.SetVector(_RotationValues, new Vector4(styleElement.rotationSpeed, styleElement.rotateToCenter ? computedRotation : styleElement.rotation, 0.0f, 0.0f));
            materialProperties.SetFloat(_GradientMode, (float)styleElement.gradientMode);
            SetOffsetScaleShaderParams(parent);
            // Only three components are given, so w is 0.
            materialProperties.SetVector(_SampleOffsetScale, new Vector4(styleElement.sampleOffset.x, styleElement.sampleOffset.y, styleElement.sampleScale));
        }

        /// <summary>
        /// Draws this instance.
        /// </summary>
        public void DrawFinalFlare(EasyFlares parent) {
            
            // Parameters are updated even for elements that end up not being drawn.
            SetShaderParameter(parent);

            // Solo flares are drawn independently of the actual flare.IsVisible setting.

            if((styleElement.IsVisible && !style.HasSoloFlares) || styleElement.isSolo) {
                Draw(parent);
            }

        }

        /// <summary>
        /// Performs the drawing of this instance.
        /// </summary>
        protected virtual void Draw(EasyFlares parent) {
            
            if(styleElement.ElementTexture == null)
                return;

            if(ShouldRender(parent)) {
                Vector2 screenPos = parent.ScreenPosition;
                // Graphics.DrawTexture takes no property block: its values go into the material.
                materialClone.SetTexture(_LensColorTex, materialProperties.GetTexture(_LensColorTex));
                materialClone.SetColor(_TintColor, materialProperties.GetColor(_TintColor));
                materialClone.SetFloat(_EnableMask, materialProperties.GetFloat(_EnableMask));
                materialClone.SetVector(_Mask, materialProperties.GetVector(_Mask));
                materialClone.SetVector(_RotationValues, materialProperties.GetVector(_RotationValues));
                materialClone.SetFloat(_GradientMode, materialProperties.GetFloat(_GradientMode));
                materialClone.SetVector(_OffsetScale, materialProperties.GetVector(_OffsetScale));
                materialClone.SetVector(_SampleOffsetScale, materialProperties.GetVector(_SampleOffsetScale));
                // The rect is centred on screenPos, and its size is the screen size times the
                // scale falloff.
                Graphics.DrawTexture(GetRectAt(screenPos, new Vector2(0.5f, 0.5f), GetScaleFalloff(parent)), styleElement.elementTexture, materialClone);
            }
        }

        internal void SetOffsetScaleShaderParams(EasyFlares parent, bool secondary = false) {
            float arCorrection = GetAspectCorrection(parent);
            Vector2 fViewportPos = GetFlareViewportPosition(parent, secondary);
            Vector2 translation = styleElement.Offset + fViewportPos;
            // Packed as translation in xy, aspect correction in z and vertical distortion in w.
            materialProperties.SetVector(_OffsetScale, new Vector4(translation.x, translation.y, arCorrection, styleElement.distortion.y));
        }

        /// <summary>
        /// Returns a Rect describing the screen rectangle that is centered around the provided screen position.
        /// </summary>
        /// <param name="screenPos"></param>
        /// <returns></returns>
        internal Rect GetRectAt(Vector2 screenPos) {
            // Full screen size, centred on screenPos.
            return GetRectAt(screenPos, new Vector2(0.5f, 0.5f), Vector2.one);
        }

        /// <summary>
        /// Returns a Rect describing the screen rectangle that is centered around the provided screen position.
        /// </summary>
        /// <param name="screenPos"></param>
        /// <returns></returns>
        internal Rect GetRectAt(Vector2 screenPos, Vector2 anchor, Vector2 scale) {
            // A 1920 x 1080 screen with scale (0.5, 0.5) and anchor (0.5, 0.5) gives a 960 x 540
            // rect starting 480 and 270 before screenPos.
            float width = Screen.width * scale.x;
            float height = Screen.height * scale.y;

            float anchorX = width * anchor.x;
            float anchorY = height * anchor.y;

            Rect result = new Rect(screenPos.x - anchorX, screenPos.y - anchorY, width, height);
            return result;
        }

        public override string ToString() {
            return DisplayName;
        }

    }
}
