#if UNITY_EDITOR || (UNITY_STANDALONE || UNITY_WEBGL || UNITY_WII || UNITY_IPHONE || UNITY_ANDROID || UNITY_PS3 || UNITY_XBOX360 || UNITY_FLASH || UNITY_BLACKBERRY || UNITY_WP8 || UNITY_WP8_1 || UNITY_WIIU || UNITY_WSA || UNITY_WSA_10_0 || UNITY_TIZEN || UNITY_TVOS || UNITY_SWITCH || UNITY_LUMIN || UNITY_EMBEDDED_LINUX || UNITY_QNX)
using UnityEngine.Playables;
using UnityEngine.Video;

namespace UnityEngine.Timeline
{
    /// <summary>
    /// A clip of a VideoScriptPlayableTrack: plays its video on the director's VideoPlayer.
    /// </summary>
    [System.Serializable]
    public class VideoScriptPlayableAsset : PlayableAsset
    {
        public VideoClip videoClip;
        public float preloadTime = 0.3f;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<VideoPlayableBehaviour>.Create(graph);
            VideoPlayableBehaviour behaviour = playable.GetBehaviour();
            behaviour.videoPlayer = owner.GetComponent<VideoPlayer>();
            behaviour.videoClip = videoClip;
            behaviour.preloadTime = preloadTime;
            return playable;
        }
    }
}
#endif
