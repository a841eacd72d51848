#if UNITY_EDITOR || (UNITY_STANDALONE || UNITY_WEBGL || UNITY_WII || UNITY_IPHONE || UNITY_ANDROID || UNITY_PS3 || UNITY_XBOX360 || UNITY_FLASH || UNITY_BLACKBERRY || UNITY_WP8 || UNITY_WP8_1 || UNITY_WIIU || UNITY_WSA || UNITY_WSA_10_0 || UNITY_TIZEN || UNITY_TVOS || UNITY_SWITCH || UNITY_LUMIN || UNITY_EMBEDDED_LINUX || UNITY_QNX)
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    /// <summary>
    /// A PlayableTrack that triggers VideoScript
    /// </summary>
    [System.Serializable]
    [TrackColor(0.008f, 0.698f, 0.655f)]
    [TrackClipType(typeof(VideoScriptPlayableAsset))]
    public class VideoScriptPlayableTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            var director = go.GetComponent<PlayableDirector>();
            var scriptPlayable = ScriptPlayable<VideoSchedulerPlayableBehaviour>.Create(graph, inputCount);
            VideoSchedulerPlayableBehaviour preloadBehaviour = scriptPlayable.GetBehaviour();
            if (preloadBehaviour != null)
            {
                preloadBehaviour.director = director;
                preloadBehaviour.clips = GetClips();
            }
            return scriptPlayable;
        }
    }
}
#endif
