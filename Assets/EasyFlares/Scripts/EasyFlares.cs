/*
 * Lens-flare emitter that runs each frame. In LateUpdate it projects its world position through
 * the chosen camera and derives screen positions, distance, whether it is in front and visible,
 * and an occlusion factor from physics raycasts toward the camera. It then lets one renderer per
 * style element update and draw. StartFlares rebuilds the renderer list from the FlareStyle on
 * Start and OnEnable, and again whenever the style raises OnChanged. The camera comes from the
 * serialized field, from the first active camera in a list in multi-camera mode, or from
 * Camera.main as a fallback. Occlusion sampling reuses a cached ring of offsets that is rebuilt
 * whenever the radius or resolution changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ch.zentafen.Flares
{
    [ExecuteInEditMode]
    [AddComponentMenu("nu/Easy Flares/Emitter")]
    public class EasyFlares : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// When true, a partly occluded emitter moves occludedCenter toward the centroid of the
        /// samples whose rays hit a camera collider, instead of staying on the emitter position.
        /// </summary>
        public bool UseCentroidOcculsion;

        /// <summary>
        /// Selects how many rays GetIsOccluded casts: None casts none, Simple casts one at the
        /// centre, and Accurate casts the centre plus OcculsionResolution ring points.
        /// </summary>
        public OcclusionMode OcclusionMode = OcclusionMode.Simple;
        /// <summary>
        /// Turns on the drawing of sample points, rays and frustum lines in OnDrawGizmos.
        /// </summary>
        public bool DebugMode;

        [SerializeField]
        protected Persistence.FlareStyle flare;

        protected Persistence.FlareStyle flareInstance;
        /// <summary>
        /// Sphere radius for the debug gizmos; occludedCenter is drawn at twice this size.
        /// </summary>
        protected float gizmosRadius = 0.03f;

        /// <summary>
        /// Kept between frames, because the centroid path blends it halfway toward the new target
        /// on each update instead of setting it.
        /// </summary>
        protected Vector3 occludedCenter;

        private Transform cachedTransform;

        private Transform cachedCameraTransform;

        /// <summary>
        /// Holds the local-space positions, flattened to 2D, of samples whose ray hit a collider on
        /// a Camera object; cleared at the start of each occlusion pass.
        /// </summary>
        private List<Vector2> visiblePoints = new List<Vector2>();

        [SerializeField]
        private float opacity = 1.0f;

        [SerializeField]
        private bool autoAspect = true;

        [SerializeField]
        private int layer = 1;

        [SerializeField]
        private string layerName;

        /// <summary>
        /// -1 sets every bit, so by default the occlusion raycasts test all layers.
        /// </summary>
        [SerializeField]
        private LayerMask occlusionMask = -1;

        [SerializeField]
        private int occulsionResolution = 3;

        [SerializeField]
        private float occulsionRadius = 0.25f;

        [SerializeField]
        private bool smoothFade = true;

        [SerializeField]
        private float dampingFactor = 0.1f;

        [SerializeField]
        private List<Camera> renderCameras = new List<Camera>();

        [SerializeField]
        private Camera renderCamera;

        [SerializeField]
        private Camera secondaryRenderCamera;

        [SerializeField]
        private RenderMode cameraMode;

        /// <summary>
        /// Holds one renderer per recognised style element, in style order; StartFlares fills it,
        /// and UpdateFlares then DrawFlares walk it.
        /// </summary>
        private List<IFlareRenderer> flareRenderers = new List<IFlareRenderer>();

        /// <summary>
        /// Ring offsets on a circle of radius occulsionRadius in the XZ plane, built by
        /// InitCircleLookup and rotated toward the camera by CirclePosition.
        /// </summary>
        private Vector3[] circlePositions = new Vector3[0];

        #endregion

        #region Properties

        public float Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }

        public bool AutoAspect
        {
            get { return autoAspect; }
            set { autoAspect = value; }
        }

        /// <summary>
        /// Gets or sets the render layer.
        /// </summary>
        /// <value>
        /// The layer.
        /// </value>
        public int Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        /// <summary>
        /// Gets or sets the layer mask that determines if an emitter is occluded.
        /// </summary>
        /// <value>
        /// The layer mask.
        /// </value>
        public LayerMask OcclusionMask
        {
            get { return occlusionMask; }
            set { occlusionMask = value; }
        }

        public string LayerName
        {
            get { return layerName; }
            set
            {
                layerName = value;
                // Resolves the name to a layer index; Unity returns -1 for an unknown name, and
                // that value is stored as is.
                layer = LayerMask.NameToLayer(layerName);
            }
        }

        /// <summary>
        /// Gets if the flare emitter is currently visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisible { get; private set; }

        /// <summary>
        /// Gets or sets whether the flare emitter is drawn after the end of the frame rendering.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is preview flare; otherwise, <c>false</c>.
        /// </value>
        public bool IsPreviewFlare { get; set; }

        /// <summary>
        /// Gets if the flare emitter is currently in from of the camera.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is in front; otherwise, <c>false</c>.
        /// </value>
        public bool IsInFront { get; private set; }

        public bool IsOccluded { get; private set; }

        public Vector2 InverseScreenPosition { get; private set; }

        public Vector2 ScreenPosition { get; private set; }

        /// <summary>
        /// Gets the viewport position in screen space
        /// </summary>
        /// <value>
        /// The viewport position relative to the screen dimensions, i.e. <c>{ 0 , 0 }</c> start of screen and <c>{ 1 , 1 }</c> end of screen..
        /// </value>
        public Vector2 ViewportPosition { get; private set; }

        public Vector2 SecondaryViewportPosition { get; private set; }

        /// <summary>
        /// Gets the occlusion factor.
        /// </summary>
        /// <value>
        /// The closer the value is to <c>1.0</c> the more visible the emitter is.
        /// </value>
        public float OcclusionFactor { get; private set; }

        /// <summary>
        /// Gets the distance to the render camera.
        /// </summary>
        /// <value>
        /// The distance in world units.
        /// </value>
        public float Distance { get; private set; }

        /// <summary>
        /// Use the <see cref="DampingFactor"/> of the emitter to smooth the occulsion value updates.
        /// </summary>
        /// <value>
        /// <c>true</c> if [smooth fade]; otherwise, <c>false</c>.
        /// </value>
        public bool SmoothFade
        {
            get { return smoothFade; }
            set { smoothFade = value; }
        }

        public float DampingFactor
        {
            get { return dampingFactor; }
            set { dampingFactor = value; }
        }

        public Quaternion CameraRotation { get; private set; }

        public Persistence.FlareStyle Style
        {
            get { return flare; }
            set
            {
                // A null style or an equal one is ignored, so reassigning the same style neither
                // resubscribes nor restarts.
                if (value != null && !value.Equals(flare))
                {
                    if (flare != null)
                    {
                        // Unhooks the old style so that its later edits no longer rebuild this
                        // emitter's renderers.
                        flare.OnChanged -= flare_OnChanged;
                    }

                    value.OnEnable();

                    flare = value;
                    flare.OnChanged += flare_OnChanged;

                    // Restarts the emitter so the renderers are rebuilt from the new style's
                    // elements.
                    OnEnable();
                }
            }
        }

        private void flare_OnChanged( Persistence.FlareStyle style )
        {
            // Any edit to the style rebuilds all renderers from the current element list.
            StartFlares();
        }

        public RenderMode CameraMode
        {
            get { return cameraMode; }
            set { cameraMode = value; }
        }

        public List<Camera> RenderCameras
        {
            get { return renderCameras; }
            set { renderCameras = value; }
        }

        public Transform CachedCameraTransform
        {
            // In multi-camera mode this reads RenderCamera, whose getter runs GetActiveCamera and
            // refreshes cachedCameraTransform as a side effect.
            get { return (CameraMode == RenderMode.MultiCamera) ? RenderCamera.transform : cachedCameraTransform; }
            private set { cachedCameraTransform = value; }
        }

        /// <summary>
        /// Gets or sets the transform of the current camera.
        /// </summary>
        /// <value>
        /// The main camera, if this property is not set by default.
        /// </value>
        public Camera RenderCamera
        {
            //If in single camera mode, return the designated camera
            get { return (cameraMode == RenderMode.MultiCamera) ? GetActiveCamera() : renderCamera; }
            set
            {
                // The cached transform changes only for a new non-null camera; assigning null
                // clears the camera but keeps the last transform.
                if (renderCamera != value && value != null)
                {
                    CachedCameraTransform = value.transform;
                }
                renderCamera = value;
            }
        }

        public Camera SecondaryRenderCamera
        {
            get { return secondaryRenderCamera; }
            set { secondaryRenderCamera = value; }
        }

        public int OcculsionResolution
        {
            get { return occulsionResolution; }
            set
            {
                // The lookup is rebuilt before the field is stored, so InitCircleLookup gets the
                // new resolution as an argument; the check compares against the current array
                // length, not the old field.
                if (circlePositions.Length != value)
                {
                    InitCircleLookup(occulsionRadius, value);
                }

                occulsionResolution = value;
            }
        }

        public float OcculsionRadius
        {
            get { return occulsionRadius; }
            set
            {
                // Follows the same order as the resolution setter: the new radius is passed
                // directly because the field still holds the old one.
                if (value != occulsionRadius)
                {
                    InitCircleLookup(value, occulsionResolution);
                }
                occulsionRadius = value;
            }
        }

        public Transform CachedTransform
        {
            get
            {
                // The Unity transform is fetched once and reused; Start also assigns it directly.
                if (cachedTransform == null)
                {
                    cachedTransform = transform;
                }
                return cachedTransform;
            }
        }

        #endregion

        public Camera GetActiveCamera()
        {
            // Picks the first listed camera that is non-null and active and enabled; if none
            // qualifies it returns null and leaves the cached camera transform unchanged.
            var result = renderCameras.Find(c => c != null && c.isActiveAndEnabled);

            if (result != null)
            {
                CachedCameraTransform = result.transform;
            }

            return result;
        }

        public void OnEnable()
        {
            // Calling Start here means that enabling the component, or swapping the style through
            // Style, rebuilds the lookup and the renderers.
            Start();

            if (flare != null)
            {
                // Removing the handler before adding it keeps exactly one subscription even when
                // OnEnable runs many times.
                flare.OnChanged -= flare_OnChanged;
                flare.OnChanged += flare_OnChanged;
            }
        }

        public void Start()
        {
            // The lookup is built first so that occlusion sampling and gizmos have ring offsets
            // before the first frame.
            InitCircleLookup(occulsionRadius, occulsionResolution);
            StartFlares();

            if (RenderCamera == null)
            {
                // Falls back to the scene's main camera only when RenderCamera resolves to null:
                // no camera assigned, or in multi-camera mode no active camera in the list.
                RenderCamera = Camera.main;
            }

            if (RenderCamera == null)
            {
                if (GlobalFlareSettings.ReportErrors)
                {
                    Debug.LogError("Easy Flares: The camera has not been set and there is no main camera in the scene. Please specifiy a main camera or assign one in the inspector.");
                }
                return;
            }

            // A missing FlareReceiver only logs an error; setup still continues.
            if (RenderCamera.GetComponent<FlareReceiver>() == null)
            {
                if(GlobalFlareSettings.ReportErrors)
                {
                    Debug.LogError("Easy Flares: The camera has no receiver component attached. Please add one: 'Component > nu > Easy Flares > Receiver'");
                }
            }

            cachedTransform = transform;
            // Caching the camera transform here lets GetDistance and GetIsInFront read it without
            // another lookup.
            CachedCameraTransform = RenderCamera.transform;
        }

        public void LateUpdate()
        {
            // State is refreshed before drawing, so the emitter handed to each renderer carries
            // this frame's positions and occlusion values.
            UpdateFlareState();
            DrawFlare();
        }

        private void UpdateFlareState()
        {
            if (!IsValidCamera())
            {
                Debug.Log("Null ? " + (RenderCamera == null));
                Debug.Log("Enabled ? " + (RenderCamera != null && RenderCamera.enabled));
                Debug.Log("RenderCamera.name ? " + (RenderCamera != null ? RenderCamera.name : "null"));
                Debug.LogError("Easy Flares: The current camera is invalid.", RenderCamera);
                return;
            }

            CameraRotation = CachedCameraTransform.transform.rotation;

            occludedCenter.z = 0;

            // Viewport coordinates run from 0 to 1 across the camera's view; the screen positions
            // below are derived from them, so this step must come first.
            ViewportPosition = RenderCamera.WorldToViewportPoint(cachedTransform.position);

            if (CameraMode == RenderMode.VR && SecondaryRenderCamera != null)
            {
                // The secondary viewport is computed only in VR mode with a second camera;
                // otherwise it keeps its previous value.
                SecondaryViewportPosition = SecondaryRenderCamera.WorldToViewportPoint(cachedTransform.position);
            }

            ScreenPosition = GetScreenPosition();
            ScreenPosition = GetScreenPosition();

            InverseScreenPosition = GetInverseScreenPosition();

            // Distance must be set before GetIsOccluded runs, because it is used as the ray
            // length.
            Distance = GetDistance();
            IsOccluded = GetIsOccluded();
            IsInFront = GetIsInFront();
            // IsVisible checks only the viewport bounds; it ignores IsInFront and IsOccluded.
            IsVisible = GetIsVisible();
        }

        private void DrawFlare()
        {
            if (!IsValidCamera())
            {
                return;
            }

            if (Style == null)
            {
                return;
            }

            // Renderers are updated and then drawn in list order; null entries are skipped.
            UpdateFlares();
            DrawFlares();
        }

        public void StartFlares()
        {
            if (Style == null)
            {
                return;
            }

            // Old renderers are discarded, not reused.
            flareRenderers.Clear();

            for (int i = 0; i < Style.FlareElements.Count; i++)
            {
                LensFlareBase element = Style.FlareElements[i];
                // An element type with no renderer yields null and is left out of the list.
                IFlareRenderer renderer = InstantiateFlare(element);

                if (renderer != null)
                {
                    // Each renderer receives the style and this emitter before it is stored.
                    renderer.Initialize(Style, this);
                    flareRenderers.Add(renderer);
                }
            }
        }

        public void UpdateFlares()
        {
            for (int i = 0; i < flareRenderers.Count; i++)
            {
                var r = flareRenderers[i];
                if (r != null)
                {
                    r.UpdateFlare(this);
                }
            }
        }

        public void DrawFlares()
        {
            for (int i = 0; i < flareRenderers.Count; i++)
            {
                var r = flareRenderers[i];
                if (r != null)
                {
                    r.DrawFinalFlare(this);
                }
            }
        }

        private void OnDrawGizmosSelected()
        {
        }

        public void OnDrawGizmos()
        {

            // The icon is always drawn; everything after it runs only in debug mode with a camera.
            Gizmos.DrawIcon(transform.position, "easy_flares_icon.png");

            if (DebugMode == false || RenderCamera == null)
            {
                return;
            }

            float angleFactor = Mathf.PI * 2.0f / OcculsionResolution;
            Gizmos.color = Color.white;

            // Draws the same sample set as Accurate occlusion: index 0 is the emitter itself, and
            // indices 1 to OcculsionResolution are ring points 0 to OcculsionResolution−1.
            for ( int i = 0; i < OcculsionResolution + 1; i++ )
            {
                Vector3 circleCenter = Vector3.zero;
                Vector3 circlePosition = Vector3.zero;

                if ( i == 0 )
                {
                    circleCenter = CachedTransform.position;
                }
                else
                {
                    circleCenter = CirclePosition(CachedTransform.position, OcculsionRadius, i-1 );
                }

                circlePosition = ( RenderCamera.transform.position - CachedTransform.position ).normalized;
                Gizmos.DrawSphere( circleCenter, gizmosRadius );
                // Red lines of length Distance point from each sample toward the camera, matching
                // the occlusion rays.
                Debug.DrawLine( circleCenter, circleCenter + circlePosition * Distance, Color.red, 0.2f );
            }
 
            Gizmos.color = Color.magenta;
            Gizmos.DrawSphere( CachedTransform.position, gizmosRadius );

            Gizmos.color = Color.green;
            Gizmos.DrawSphere( occludedCenter, gizmosRadius * 2 ); 

            float lineDuration = 0.1f;
            // Height of the view frustum at the emitter's distance is 2·tan(fov/2)·Distance; a 60°
            // fov at 10 units gives about 11.55, so the half-height is about 5.77.
            var frustumHeight = Mathf.Tan( RenderCamera.fieldOfView * Mathf.Deg2Rad * 0.5f) * Distance * 2;

            Vector3 height = CachedCameraTransform.up * frustumHeight * 0.5f;
            // Half-width is the half-height times the camera aspect, for example 5.77 × 16/9 ≈
            // 10.26.
            Vector3 width = CachedCameraTransform.right * frustumHeight * RenderCamera.aspect * 0.5f;

            Vector3 left = CachedTransform.position - width;
            Vector3 right = CachedTransform.position + width;

            // top is the top-left corner and bottom is the bottom-right corner of the frustum
            // rectangle through the emitter.
            Vector3 top = CachedTransform.position - width + height;
            Vector3 bottom = CachedTransform.position + width - height;

            // Up/down
            Debug.DrawLine(CachedTransform.position, CachedTransform.position + height, Color.cyan, lineDuration);
            Debug.DrawLine(CachedTransform.position, CachedTransform.position - height, Color.cyan, lineDuration);

            // Left/Right
            Debug.DrawLine(CachedTransform.position, CachedTransform.position + width, Color.cyan, lineDuration);
            Debug.DrawLine(CachedTransform.position, CachedTransform.position - width, Color.cyan, lineDuration);

            //Left
            Debug.DrawLine(left, left + height, Color.red, lineDuration);
            Debug.DrawLine(left, left - height, Color.red, lineDuration);

            //Right
            Debug.DrawLine(right, right + height, Color.red, lineDuration);
            Debug.DrawLine(right, right - height, Color.red, lineDuration);

            //Top
            Debug.DrawLine(top, top+ width, Color.red, lineDuration);
            Debug.DrawLine(top, top + (2 * width), Color.red, lineDuration);

            //Bottom
            Debug.DrawLine(bottom, bottom - width, Color.red, lineDuration);
            Debug.DrawLine(bottom, bottom - (2 * width), Color.red, lineDuration);
        }

        private bool IsValidCamera()
        {
            // A camera counts as valid when it exists and its object is active in the hierarchy;
            // an inactive camera is still accepted if it is named "PreRenderCamera".
            return RenderCamera != null && ( RenderCamera.gameObject.activeInHierarchy || RenderCamera.name == "PreRenderCamera" );
        }

        private float GetDistance()
        {
            // Measured in world units from the emitter's own transform to the cached camera
            // transform.
            Vector3 distanceSegment = transform.position - CachedCameraTransform.position;
            return distanceSegment.magnitude;
        }

        private bool GetIsVisible()
        {
            // The bounds are inclusive, so a viewport point exactly at 0 or 1 counts as visible;
            // the viewport z is not checked here.
            return !( ViewportPosition.x < 0 ) && !( ViewportPosition.x > 1 ) &&
                !( ViewportPosition.y < 0 ) && !( ViewportPosition.y > 1 );
        }

        private bool GetIsInFront()
        {
            // A positive local z in camera space means the emitter lies in front of the camera
            // plane.
            return CachedCameraTransform.InverseTransformPoint( CachedTransform.position ).z > 0;
        }

        private bool GetIsOccluded()
        {
            float stepResolution = 1.0f;
            bool cameraReached = true;
            float angleFactor = Mathf.PI * 2.0f / stepResolution;
            float distanceCamera = Distance;

            int visibilityCounter = 0;
            visiblePoints.Clear();

            // None skips raycasting: the emitter counts as fully visible and not occluded.
            if (OcclusionMode == OcclusionMode.None)
            {
                occludedCenter = CachedTransform.position;
                OcclusionFactor = 1.0f;
                return false;
            }

            // stepResolution is the number of ring samples. Simple gives 0 (centre only), Accurate
            // gives OcculsionResolution, and any other mode keeps 1, so Realistic, for example,
            // casts two rays: the centre and ring point 0.
            if (this.OcclusionMode == ch.zentafen.Flares.OcclusionMode.Simple)
                stepResolution = 0;
            else if (this.OcclusionMode == ch.zentafen.Flares.OcclusionMode.Accurate)
                stepResolution = OcculsionResolution;

            for (int i = 0; i < stepResolution + 1; i++)
            {
                Vector3 circlePosition = Vector3.zero;
                if (i == 0)
                {
                    circlePosition = CachedTransform.position;
                }
                else
                {
                    circlePosition = CirclePosition(CachedTransform.position, OcculsionRadius, i - 1);
                }

                Vector2 circleViewportPosition = RenderCamera.WorldToViewportPoint(circlePosition);

                // Every ray uses the same direction, from the emitter centre toward the camera, so
                // ring samples cast parallel rays rather than converging on the camera.
                Vector3 cameraDirection = ( RenderCamera.transform.position - CachedTransform.position ).normalized;
                Ray cameraRay = new Ray(circlePosition, cameraDirection);
                RaycastHit hitInfo;

                // Rays are limited to Distance and filtered by occlusionMask; a ray that hits
                // nothing within that length leaves the counter unchanged.
                if (Physics.Raycast(cameraRay, out hitInfo, distanceCamera, occlusionMask))
                {
                    // A hit on anything without a Camera component increments visibilityCounter; a
                    // hit on a camera's own collider records the sample in visiblePoints instead.
                    cameraReached = hitInfo.collider.gameObject.GetComponent<Camera>() == null;
                    if (cameraReached)
                    {
                        visibilityCounter++;
                    }
                    else
                    {
                        visiblePoints.Add( CachedTransform.InverseTransformPoint(circlePosition) );
                    }
                }
                else
                {
                    if (this.OcclusionMode == OcclusionMode.Realistic && i == 0)
                    {
                        visibilityCounter = 0;
                    }
                }
            }


            // The centroid needs at least two recorded samples and fewer than stepResolution of
            // them; in every other case the centre snaps back to the emitter.
            if (UseCentroidOcculsion && visiblePoints.Count > 1 && visiblePoints.Count < stepResolution)
            {
                Vector2 centroid = GetCentroid(visiblePoints);
                var partialCenter = CachedTransform.TransformPoint(centroid);
                // Closes half the gap to the centroid on each update, so the centre eases toward
                // it over several frames.
                occludedCenter = Vector3.Lerp(occludedCenter, partialCenter, 0.5f);
            }
            else
            {
                occludedCenter = CachedTransform.position;
            }

            // visibilityCounter is an int but stepResolution is a float, so this is floating-point
            // division: Accurate with resolution 3 casts 4 rays, and 2 counted hits give 1 − 2/4 =
            // 0.5.
            OcclusionFactor = 1.0f - (visibilityCounter / (stepResolution + 1));
            // The emitter counts as occluded only when every sample was counted, which makes the
            // factor 0.
            return OcclusionFactor <= 0f;
        }

        /// <summary>
        /// Returns the mean of the offsets from each point to center.
        /// </summary>
        internal Vector3 GetCentroidAverage(List<Vector3> points, Vector3 center)
        {
            Vector3 sum = Vector3.zero;

            foreach (var p in points)
            {
                sum += (center - p);
            }
            return sum / points.Count;
        }

        //https://mathematica.stackexchange.com/questions/8144/how-to-optimize-the-centroid-of-a-concave-polygon-function-speed
        internal Vector2 GetCentroid(List<Vector2> pts)
        {
            // The area decides the method: zero area, as with fewer than three points or collinear
            // ones, falls back to the plain mean.
            var area = GetPolygonArea(pts);

            Vector2 result = Vector2.zero;

            if (area == 0)
            {
                foreach (var p in pts) result += p;
                return result / pts.Count;
            }

            // Shoelace centroid: each edge adds (p1+p2) times its cross product, and dividing by
            // 6·area gives the centroid. For example, the unit square (0,0),(1,0),(1,1),(0,1) sums
            // to (3,3) with area 1, giving (0.5,0.5).
            for (int i = 0; i < pts.Count; i++)
            {
                var p1 = pts[i];
                var p2 = pts[(i + 1) % pts.Count];

                result.x += (p1.x + p2.x) * ((p1.x * p2.y) - (p2.x * p1.y));
                result.y += (p1.y + p2.y) * ((p1.x * p2.y) - (p2.x * p1.y));
            }


            return result / (6 * area);
        }

        /// <summary>
        /// Returns the signed shoelace area: positive for counter-clockwise order, negative for
        /// clockwise; the sign cancels out in GetCentroid.
        /// </summary>
        protected float GetPolygonArea(List<Vector2> pts)
        {
            var result = 0.0f;

            for ( int i = 0; i < pts.Count; i++ )
            {
                var current = pts[i];
                var next = pts[( i + 1 ) % pts.Count];

                result += ( current.x * next.y ) - ( next.x * current.y );
            }

            return 0.5f * result;
        }

        protected Vector2 GetInverseScreenPosition()
        {
            // Same as ViewportToScreen but without flipping y, so y grows upward from the bottom:
            // viewport (0.25, 0.75) on 1920×1080 gives (480, 810).
            return new Vector2( Screen.width * ViewportPosition.x, Screen.height * ViewportPosition.y );
        }

        protected Vector2 GetScreenPosition()
        {
            return ViewportToScreen(ViewportPosition);
        }

        public Vector2 ViewportToScreen(Vector2 viewportPosition)
        {
            // Flips y so the origin is at the top: the same viewport (0.25, 0.75) on 1920×1080
            // gives (480, 270).
            return new Vector2(Screen.width * viewportPosition.x, Screen.height * (1 - viewportPosition.y));
        }

        protected void InitCircleLookup( float radius, int resolution )
        {
            // Always allocates a new array with resolution entries; a resolution of zero gives an
            // empty array, and the loop does not run.
            circlePositions = new Vector3[resolution];

            var angleFactor = ( 2 * Mathf.PI ) / resolution;

            for ( int i = 0; i < resolution; i++ )
            {
                var angle = i * angleFactor;
                // Offsets are spaced evenly on a circle of the given radius in the local XZ plane:
                // resolution 4 gives (r,0,0), (0,0,r), (−r,0,0) and (0,0,−r), up to float
                // rounding.
                var direction = ( new Vector3( Mathf.Cos( angle ), 0, Mathf.Sin( angle ) ) ) * radius;
                circlePositions[i] = direction;
            }
        }

        protected Vector3 CirclePosition( Vector3 center, float radius, int index  )
        {
            // An index past the end of the cached array rebuilds it from the current fields before
            // reading.
            if ( index >= circlePositions.Length)
            {
                InitCircleLookup(occulsionRadius, occulsionResolution);
            }

            var rad = circlePositions[ index];
            var referencePoint = ( CachedCameraTransform.position - center ).normalized;

            // A camera exactly at the centre would give a zero direction, so a small x component
            // is substituted before the rotation is built.
            if ( referencePoint == Vector3.zero)
            {
                referencePoint.x = 0.01f;
            }

            try
            {
                // Rotates the flat offset by a look rotation built from the camera direction
                // turned 90° about its cross product with down, which orients the ring relative to
                // the camera; if an exception occurs, the offset stays unrotated.
                rad = Quaternion.LookRotation( ( Quaternion.AngleAxis( 90f, Vector3.Cross( referencePoint, Vector3.down ) ) * referencePoint ) ) * rad;
            }
            catch ( Exception )
            {
            }

            return center + rad;
        }

        protected Vector3 CirclePosition_old( Vector3 center, float radius, float angle )
        {
            // Works like CirclePosition, but computes the offset from an angle on each call
            // instead of reading the lookup, and has no zero-direction guard.
            var rad = ( new Vector3( Mathf.Cos( angle ), 0, Mathf.Sin( angle ) ) ) * radius;
            var referencePoint = ( CachedCameraTransform.position - center ).normalized;

            try
            {
                rad = Quaternion.LookRotation( ( Quaternion.AngleAxis( 90f, Vector3.Cross( referencePoint, Vector3.down ) ) * referencePoint ) ) * rad;
            }
            catch ( Exception )
            {
            }

            return center + rad;
        }


        private IFlareRenderer InstantiateFlare( LensFlareBase styleElement )
        {
            IFlareRenderer result = null;

            // The checks run in this order and the first match wins; any other element type
            // returns null.
            if (styleElement is LensDirt)
            {
                result = new Render.LensDirtRenderer(styleElement as LensDirt);
            }
            else if (styleElement is LensGhost)
            {
                result = new Render.LensGhostRenderer(styleElement as LensGhostProcedural);
            }
            else if (styleElement is LensGlow)
            {
                result = new Render.LensGlowRenderer( styleElement as LensGlow );
            }
            else if (styleElement is LensStarburst)
            {
                result = new Render.LensStarburstRenderer( styleElement as LensStarburst );
            }

            return result;
        }
    }
}
