// Stand-in for Vuforia's image tracking, an AR camera device that is not rebuilt here: the host reports
// what the camera sees of an image target through SetStatus, which tells every registered handler.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NO_POSE,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        public string TrackableName;
        Status status;
        List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

        public void SetStatus(Status newStatus)
        {
            var previousStatus = status;
            status = newStatus;
            foreach (var handler in handlers)
            {
                handler.OnTrackableStateChanged(previousStatus, newStatus);
            }
        }
    }
}
