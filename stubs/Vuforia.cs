// Stand-in for the Vuforia AR SDK: a trackable that the host reports found or lost, and the handler
// interface it notifies. No camera or image recognition.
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
        public enum Status { NOT_FOUND, DETECTED, TRACKED }

        public string TrackableName;
        public Status CurrentStatus;
        List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

        /// <summary>Called by the host when the tracker finds or loses this trackable.</summary>
        public void OnTrackerUpdate(Status newStatus)
        {
            Status previous = CurrentStatus;
            CurrentStatus = newStatus;
            foreach (ITrackableEventHandler h in handlers) h.OnTrackableStateChanged(previous, newStatus);
        }
    }

    public abstract class WordAbstractBehaviour : MonoBehaviour { }

    public class WireframeBehaviour : Behaviour { }
}
