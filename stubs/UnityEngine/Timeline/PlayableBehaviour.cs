// Replacement for Unity's playable behaviours and assets (UnityEngine.Playables): the callbacks a graph makes and the frame data it passes.
namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public struct FrameData
    {
        public float weight { get; internal set; }
        public float deltaTime { get; internal set; }
        public PlayState effectivePlayState { get; internal set; }
    }

    [System.Serializable]
    public class PlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnPlayableCreate(Playable playable) { }
        public virtual void OnPlayableDestroy(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }

        internal object Clone()
        {
            return MemberwiseClone();
        }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration => double.PositiveInfinity;

        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public interface INotification
    {
        PropertyName id { get; }
    }

    public interface INotificationReceiver
    {
        void OnNotify(Playable origin, INotification notification, object context);
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PropertyName, this one has no implicit conversion from a string, so the
    /// constructor is the only way to make one; two names are equal when their strings are equal.
    /// </summary>
    public struct PropertyName
    {
        readonly string id;

        public PropertyName(string name)
        {
            id = name;
        }
    }

    public interface IExposedPropertyTable
    {
        void SetReferenceValue(PropertyName id, Object value);
        Object GetReferenceValue(PropertyName id, out bool idValid);
        void ClearReferenceValue(PropertyName id);
    }
}
