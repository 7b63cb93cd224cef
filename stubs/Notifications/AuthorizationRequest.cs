// Stand-in for Unity Mobile Notifications (iOS): the permission request logs, finishes next frame, not granted.
using System;
using UnityEngine;

namespace Unity.Notifications.iOS
{
    [Flags]
    public enum AuthorizationOption { Badge = 1, Sound = 2, Alert = 4 }

    public class AuthorizationRequest : IDisposable
    {
        readonly int frame = Time.frameCount;

        public AuthorizationRequest(AuthorizationOption options, bool registerForRemoteNotifications)
            => Debug.Log("[Notifications] RequestAuthorization " + options + ", remote: " + registerForRemoteNotifications);

        public bool IsFinished => Time.frameCount > frame;
        public bool Granted => false;
        public string Error => "";
        public void Dispose() { }
    }
}
