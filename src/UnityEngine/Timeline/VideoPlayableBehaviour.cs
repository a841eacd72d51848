#if UNITY_EDITOR || (UNITY_STANDALONE || UNITY_WEBGL || UNITY_WII || UNITY_IPHONE || UNITY_ANDROID || UNITY_PS3 || UNITY_XBOX360 || UNITY_FLASH || UNITY_BLACKBERRY || UNITY_WP8 || UNITY_WP8_1 || UNITY_WIIU || UNITY_WSA || UNITY_WSA_10_0 || UNITY_TIZEN || UNITY_TVOS || UNITY_SWITCH || UNITY_LUMIN || UNITY_EMBEDDED_LINUX || UNITY_QNX)
using UnityEngine.Playables;
using UnityEngine.Video;

namespace UnityEngine.Timeline
{
    /// <summary>
    /// Prepares its clip's video ahead of the clip, plays it while the clip runs and stops it after.
    /// </summary>
    public class VideoPlayableBehaviour : PlayableBehaviour
    {
        public VideoPlayer videoPlayer;
        public VideoClip videoClip;
        public float preloadTime;

        public void PrepareVideo()
        {
            if (videoPlayer == null || videoPlayer.clip == videoClip)
                return;
            videoPlayer.clip = videoClip;
            videoPlayer.Prepare();
        }

        public void StopVideo()
        {
            if (videoPlayer != null && videoPlayer.clip == videoClip)
            {
                videoPlayer.Stop();
                videoPlayer.clip = null;
            }
        }

        public override void OnBehaviourPlay(Playable playable, FrameData info)
        {
            if (videoPlayer == null)
                return;
            PrepareVideo();
            videoPlayer.Play();
        }
    }
}
#endif
