#if UNITY_EDITOR || (UNITY_STANDALONE || UNITY_WEBGL || UNITY_WII || UNITY_IPHONE || UNITY_ANDROID || UNITY_PS3 || UNITY_XBOX360 || UNITY_FLASH || UNITY_BLACKBERRY || UNITY_WP8 || UNITY_WP8_1 || UNITY_WIIU || UNITY_WSA || UNITY_WSA_10_0 || UNITY_TIZEN || UNITY_TVOS || UNITY_SWITCH || UNITY_LUMIN || UNITY_EMBEDDED_LINUX || UNITY_QNX)
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    /// <summary>
    /// A PlayableBehaviours that triggers a VideoScript if it has one
    /// </summary>
    public sealed class VideoSchedulerPlayableBehaviour : PlayableBehaviour
    {
        private IEnumerable<TimelineClip> m_Clips;
        private PlayableDirector m_Director;

        internal PlayableDirector director
        {
            get { return m_Director; }
            set { m_Director = value; }
        }

        internal IEnumerable<TimelineClip> clips
        {
            get { return m_Clips; }
            set { m_Clips = value; }
        }

        public override void ProcessFrame(Playable playable, FrameData info, System.Object playerData)
        {
            if (m_Clips == null)
                return;
            int index = 0;
            foreach (var clip in m_Clips)
            {
                var scriptPlayable = (ScriptPlayable<VideoPlayableBehaviour>)playable.GetInput(index);
                VideoPlayableBehaviour videoBehaviour = scriptPlayable.GetBehaviour();
                if (videoBehaviour != null)
                {
                    var preloadTime = Math.Max(0, videoBehaviour.preloadTime);
                    if (m_Director.time < clip.start + clip.duration && m_Director.time > clip.start - preloadTime)
                    {
                        videoBehaviour.PrepareVideo();
                    }
                    else if (m_Director.time >= clip.start + clip.duration || m_Director.time <= clip.start - preloadTime)
                    {
                        videoBehaviour.StopVideo();
                    }
                }
                index++;
            }
        }
    }
}
#endif
