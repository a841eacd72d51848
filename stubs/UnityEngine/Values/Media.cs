// Stand-in for Unity's video player (UnityEngine.Video) and audio mixer (UnityEngine.Audio): state kept, nothing played.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }

        public void Prepare()
        {
            isPrepared = true;
        }

        public void Play()
        {
            isPrepared = true;
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
        }
    }
}

namespace UnityEngine.Audio
{
    // Only imported by srcResolution.cs; nothing in it is called.
    public class AudioMixer : Object
    {
    }
}
