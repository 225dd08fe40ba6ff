// Stand-in for the Vuforia AR SDK: there is no camera image, so a dataset is read from its XML,
// one GameObject is made per image target, and the player's console (track/lose) changes a
// target's tracking status.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace Vuforia
{
    public static class VuforiaRuntimeUtilities
    {
        public static bool IsVuforiaEnabled()
        {
            return true;
        }
    }

    public static class VuforiaUnity
    {
        public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }
    }

    public abstract class Tracker
    {
    }

    public class TrackerManager
    {
        static TrackerManager instance = new TrackerManager();
        readonly Dictionary<System.Type, Tracker> trackers = new Dictionary<System.Type, Tracker>();

        public static TrackerManager Instance
        {
            get { return instance; }
        }

        public T GetTracker<T>() where T : Tracker, new()
        {
            Tracker tracker;
            if (!trackers.TryGetValue(typeof(T), out tracker))
            {
                tracker = new T();
                trackers[typeof(T)] = tracker;
            }
            return (T)tracker;
        }
    }

    public class ObjectTracker : Tracker
    {
        public DataSet CreateDataSet()
        {
            return new DataSet();
        }

        // A loaded dataset's targets already exist; activating it only reports success.
        public bool ActivateDataSet(DataSet dataSet)
        {
            return true;
        }
    }

    public class DataSet
    {
        /// <summary>
        /// Fails when the dataset XML or the .dat beside it is missing; otherwise makes one
        /// ImageTargetBehaviour per ImageTarget element.
        /// </summary>
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            if (!File.Exists(path) || !File.Exists(Path.ChangeExtension(path, ".dat")))
                return false;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(path);
            }
            catch (XmlException)
            {
                return false;
            }
            foreach (XmlElement element in doc.GetElementsByTagName("ImageTarget"))
            {
                string name = element.GetAttribute("name");
                ImageTargetBehaviour behaviour = new GameObject(name).AddComponent<ImageTargetBehaviour>();
                behaviour.ImageTarget = new ImageTarget(name);
                behaviour.TrackableName = name;
            }
            return true;
        }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        public string TrackableName;
        public Status CurrentStatus = Status.NOT_FOUND;
        List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        /// <summary>
        /// What the camera reports when it sees or loses the printed page.
        /// </summary>
        public void ChangeStatus(Status newStatus)
        {
            Status previous = CurrentStatus;
            CurrentStatus = newStatus;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
                handler.OnTrackableStateChanged(previous, newStatus);
        }
    }

    public class ImageTarget
    {
        public ImageTarget(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class ImageTargetBehaviour : TrackableBehaviour
    {
        public ImageTarget ImageTarget;
        public float width;
        public float height;

        public void SetWidth(float w)
        {
            width = w;
        }

        public void SetHeight(float h)
        {
            height = h;
        }
    }

    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour
    {
    }

    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour
    {
    }

    public abstract class CylinderTargetAbstractBehaviour : MonoBehaviour
    {
    }
}
