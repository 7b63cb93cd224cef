using UnityEngine;
using System.Collections.Generic;

namespace ch.zentafen.Flares
{
    /// <summary>
    /// The flare receiver component is required to be attached to a scene camera in order to receive <see cref="EasyFlares"/> objects. FlareEmitters update their reference of the camera if overriden by this component.    
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(CapsuleCollider))]
    [AddComponentMenu("nu/Easy Flares/Receiver")]
    public class FlareReceiver : MonoBehaviour
    {
        private static Queue<FlareShape> Shapes = new Queue<FlareShape>();
        /// <summary>
        /// Shared by every receiver; an entry is added only from Start, and only once the Camera
        /// check passes.
        /// </summary>
        public static List<FlareReceiver> Receivers = new List<FlareReceiver>();

        private void Start()
        {
            if(GetComponent<Camera>() == null)
            {
                if(GlobalFlareSettings.ReportErrors)
                {
                    Debug.LogError("The flare receiver component can oly be attached to a camera. Please remove the component from the selected object.");
                }
                // Without a Camera this component never joins Receivers; the error is logged only
                // while GlobalFlareSettings.ReportErrors is set.
                return;
            }

            Receivers.Add( this );
        }
    }
}
