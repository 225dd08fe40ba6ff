/*
 * Forwards an image target's tracking changes to trackerManger. Start registers this handler with
 * the TrackableBehaviour on the same GameObject. Each later state change is sent by name as
 * "onFound" or "onLost", passing that trackable.
 */
using UnityEngine;

namespace Vuforia
{
    public class ArHandler : MonoBehaviour, ITrackableEventHandler
    {
		TrackableBehaviour mTrackableBehaviour;
        public TrackerManger trackerManger;

		void Start()
		{
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();

			if (mTrackableBehaviour)
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}


		public void OnTrackableStateChanged(
								TrackableBehaviour.Status previousStatus,
								TrackableBehaviour.Status newStatus)
		{
			// Detected, tracked and extended-tracked all count as found; every other status counts
			// as lost.
			if (newStatus == TrackableBehaviour.Status.DETECTED ||
				newStatus == TrackableBehaviour.Status.TRACKED ||
				newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
			{
                OnTrackingFound();
                // SendMessage calls onFound by name on trackerManger's GameObject, and nothing is
                // sent while trackerManger is unset.
                if (trackerManger != null)
                    trackerManger.SendMessage("onFound", mTrackableBehaviour);
            }
			else
			{
                OnTrackingLost();
                if (trackerManger != null)
                    trackerManger.SendMessage("onLost", mTrackableBehaviour);
            }
        }


		private void OnTrackingFound()
		{
		}


		private void OnTrackingLost()
		{
		}
    }
}
