// Replacement for Unity's PlayableDirector (UnityEngine.Playables): plays a TimelineAsset frame by frame, driving its mixers, clips and markers.
using System;
using System.Collections.Generic;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    public enum DirectorWrapMode
    {
        Hold,
        Loop,
        None
    }

    public enum DirectorUpdateMode
    {
        DSPClock,
        GameTime,
        UnscaledGameTime,
        Manual
    }

    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        public PlayableAsset playableAsset;
        public DirectorWrapMode extrapolationMode = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode = DirectorUpdateMode.GameTime;
        public bool playOnAwake = true;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();
        readonly Dictionary<PropertyName, Object> references = new Dictionary<PropertyName, Object>();
        double m_Time;
        // Set after Play or a jump: the next frame evaluates at the current time, markers there included.
        bool fresh;

        public PlayState state { get; private set; }
        public PlayableGraph playableGraph { get; private set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0;

        // Setting the time jumps: markers between are not sent.
        public double time
        {
            get { return m_Time; }
            set
            {
                m_Time = value;
                fresh = true;
            }
        }

        void Awake()
        {
            if (playOnAwake && playableAsset != null)
            {
                Play();
            }
        }

        public void Play()
        {
            if (playableAsset == null || state == PlayState.Playing)
            {
                return;
            }
            if (!playableGraph.IsValid())
            {
                Build();
            }
            state = PlayState.Playing;
            foreach (PlayableNode node in playableGraph.data.nodes)
            {
                node.behaviour?.OnGraphStart(new Playable(node));
            }
            PlayableNode root = Root();
            SetPlaying(root, true);
            foreach (PlayableNode mixer in root.inputs)
            {
                SetPlaying(mixer, true);
            }
            played?.Invoke(this);
        }

        public void Pause()
        {
            if (state != PlayState.Playing)
            {
                return;
            }
            Halt();
            paused?.Invoke(this);
        }

        // Ends playback: the graph is destroyed and the time goes back to the start.
        public void Stop()
        {
            if (!playableGraph.IsValid())
            {
                return;
            }
            if (state == PlayState.Playing)
            {
                Halt();
            }
            playableGraph.Destroy();
            playableGraph = default;
            m_Time = 0;
            stopped?.Invoke(this);
        }

        public void Evaluate()
        {
            if (!playableGraph.IsValid())
            {
                Build();
            }
            ProcessGraph(0f);
        }

        public Object GetGenericBinding(Object key)
        {
            return key != null && bindings.TryGetValue(key, out Object value) ? value : null;
        }

        public void SetGenericBinding(Object key, Object value)
        {
            bindings[key] = value;
        }

        public void SetReferenceValue(PropertyName id, Object value)
        {
            references[id] = value;
        }

        public Object GetReferenceValue(PropertyName id, out bool idValid)
        {
            idValid = references.TryGetValue(id, out Object value);
            return value;
        }

        public void ClearReferenceValue(PropertyName id)
        {
            references.Remove(id);
        }

        void Build()
        {
            PlayableGraph graph = PlayableGraph.Create();
            graph.data.resolver = this;
            playableGraph = graph;
            playableAsset.CreatePlayable(graph, gameObject);
            fresh = true;
        }

        PlayableNode Root()
        {
            return playableGraph.GetRootPlayable(0).node;
        }

        void Halt()
        {
            state = PlayState.Paused;
            foreach (PlayableNode node in playableGraph.data.nodes)
            {
                SetPlaying(node, false);
            }
            foreach (PlayableNode node in playableGraph.data.nodes)
            {
                node.behaviour?.OnGraphStop(new Playable(node));
            }
        }

        FrameData Frame(float weight, float deltaTime)
        {
            return new FrameData
            {
                weight = weight,
                deltaTime = deltaTime,
                effectivePlayState = state
            };
        }

        void SetPlaying(PlayableNode node, bool playing)
        {
            if (node == null || node.playing == playing)
            {
                return;
            }
            node.playing = playing;
            if (playing)
            {
                node.behaviour?.OnBehaviourPlay(new Playable(node), Frame(1f, 0f));
            }
            else
            {
                node.behaviour?.OnBehaviourPause(new Playable(node), Frame(0f, 0f));
            }
        }

        void Update()
        {
            if (state != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual)
            {
                return;
            }
            // DSPClock falls back to game time here, while Unity drives that mode from the audio
            // clock.
            float deltaTime = timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledDeltaTime : Time.deltaTime;
            double from = m_Time;
            bool inclusive = fresh;
            if (!fresh)
            {
                m_Time += deltaTime * Root().speed;
            }
            fresh = false;
            double end = duration;
            if (m_Time >= end)
            {
                if (extrapolationMode == DirectorWrapMode.Loop && end > 0)
                {
                    SendMarkers(from, end, inclusive);
                    from = 0;
                    inclusive = true;
                    m_Time %= end;
                }
                else
                {
                    m_Time = end;
                }
            }
            double to = m_Time;
            ProcessGraph(deltaTime);
            SendMarkers(from, to, inclusive);
            if (extrapolationMode == DirectorWrapMode.None && state == PlayState.Playing && !fresh && m_Time >= end)
            {
                Stop();
            }
        }

        // Weights each clip 1 inside it and 0 outside, then runs the active clips' behaviours and the track's mixer.
        void ProcessGraph(float deltaTime)
        {
            PlayableNode root = Root();
            root.time = m_Time;
            bool holdingEnd = extrapolationMode == DirectorWrapMode.Hold && m_Time >= duration;
            foreach (PlayableNode mixer in root.inputs)
            {
                if (!playableGraph.IsValid() || mixer?.track == null)
                {
                    continue;
                }
                Object binding = GetGenericBinding(mixer.track);
                List<TimelineClip> clips = mixer.track.clips;
                for (int i = 0; i < clips.Count && i < mixer.inputs.Count; i++)
                {
                    TimelineClip clip = clips[i];
                    // Unlike Unity, overlapping clips are not blended by ease curves: each clip is
                    // either fully on or fully off.
                    bool active = m_Time >= clip.start && (m_Time < clip.end || holdingEnd && m_Time <= clip.end);
                    mixer.weights[i] = active ? 1f : 0f;
                    PlayableNode input = mixer.inputs[i];
                    if (input == null)
                    {
                        continue;
                    }
                    // Local clip time is just the time since the clip's start; Unity also adds the
                    // clip-in offset and scales by the clip's speed, which TimelineClip here does
                    // not have.
                    input.time = m_Time - clip.start;
                    input.duration = clip.duration;
                    SetPlaying(input, active && state == PlayState.Playing);
                    if (active)
                    {
                        FrameData info = Frame(1f, deltaTime);
                        input.behaviour?.PrepareFrame(new Playable(input), info);
                        input.behaviour?.ProcessFrame(new Playable(input), info, binding);
                    }
                }
                mixer.time = m_Time;
                FrameData mixerInfo = Frame(1f, deltaTime);
                mixer.behaviour?.PrepareFrame(new Playable(mixer), mixerInfo);
                mixer.behaviour?.ProcessFrame(new Playable(mixer), mixerInfo, binding);
            }
        }

        // Sends each marker that is a notification, with from < time <= to (from included when asked), to the
        // receivers on the director's object and on the track's bound object.
        void SendMarkers(double from, double to, bool inclusive)
        {
            var timeline = playableAsset as TimelineAsset;
            if (timeline == null || !playableGraph.IsValid())
            {
                return;
            }
            Playable origin = playableGraph.GetRootPlayable(0);
            foreach (TrackAsset track in timeline.GetOutputTracks())
            {
                if (track.muted)
                {
                    continue;
                }
                foreach (IMarker marker in track.GetMarkers())
                {
                    // NotificationFlags are never read, so unlike Unity, Retroactive markers
                    // passed before playback began are not sent, and TriggerOnce markers fire
                    // again on each loop.
                    if (!(marker is INotification notification) || marker.time > to || marker.time < from || marker.time == from && !inclusive)
                    {
                        continue;
                    }
                    // Every marker also goes to the director's own object, while in Unity a marker
                    // on a bound track reaches only the receivers on the bound object.
                    Notify(gameObject, origin, notification);
                    Object binding = GetGenericBinding(track);
                    GameObject bound = binding is Component component ? component.gameObject : binding as GameObject;
                    if (bound != null && bound != gameObject)
                    {
                        Notify(bound, origin, notification);
                    }
                }
            }
        }

        static void Notify(GameObject target, Playable origin, INotification notification)
        {
            foreach (Component component in target.GetComponents<Component>())
            {
                if (component is INotificationReceiver receiver)
                {
                    receiver.OnNotify(origin, notification, null);
                }
            }
        }
    }
}
