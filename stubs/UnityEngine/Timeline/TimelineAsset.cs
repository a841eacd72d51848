// Replacement for Unity's Timeline assets (UnityEngine.Timeline): a timeline of tracks holding clips and markers, built into a playable graph.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();

        // The end of the last clip or marker.
        public override double duration
        {
            // Unlike Unity's TimelineAsset, there is no fixed-length mode: the duration always
            // follows the tracks.
            get
            {
                double end = 0;
                foreach (TrackAsset track in tracks)
                {
                    end = Math.Max(end, track.duration);
                }
                return end;
            }
        }

        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset, new()
        {
            T track = CreateInstance<T>();
            track.name = name ?? typeof(T).Name;
            track.timelineAsset = this;
            track.parent = parent;
            tracks.Add(track);
            return track;
        }

        public T CreateTrack<T>(string name) where T : TrackAsset, new()
        {
            return CreateTrack<T>(null, name);
        }

        public IEnumerable<TrackAsset> GetOutputTracks()
        {
            return tracks;
        }

        // A root playable fed by one mixer per unmuted track; each mixer's input i is the playable of clip i.
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            Playable root = Playable.Create(graph);
            root.SetDuration(duration);
            foreach (TrackAsset track in tracks)
            {
                if (track.muted)
                {
                    continue;
                }
                Playable mixer = track.CreateTrackMixer(graph, owner, track.clips.Count);
                mixer.node.track = track;
                root.node.SetInput(root.GetInputCount(), mixer.node);
                for (int i = 0; i < track.clips.Count; i++)
                {
                    Playable input = ((PlayableAsset)track.clips[i].asset).CreatePlayable(graph, owner);
                    mixer.node.SetInput(i, input.node);
                }
            }
            return root;
        }
    }

    public abstract class TrackAsset : PlayableAsset
    {
        internal readonly List<TimelineClip> clips = new List<TimelineClip>();
        readonly List<IMarker> markers = new List<IMarker>();

        public bool muted { get; set; }
        public TimelineAsset timelineAsset { get; internal set; }
        public TrackAsset parent { get; internal set; }

        public override double duration
        {
            get
            {
                double end = 0;
                foreach (TimelineClip clip in clips)
                {
                    end = Math.Max(end, clip.end);
                }
                foreach (IMarker marker in markers)
                {
                    end = Math.Max(end, marker.time);
                }
                return end;
            }
        }

        public IEnumerable<TimelineClip> GetClips()
        {
            return clips;
        }

        // The new clip follows the track's last clip and lasts the asset's duration, or 5 s when that is unbounded.
        public TimelineClip CreateClip<T>() where T : PlayableAsset
        {
            T asset = CreateInstance<T>();
            double length = asset.duration;
            var clip = new TimelineClip
            {
                asset = asset,
                displayName = typeof(T).Name,
                start = clips.Count > 0 ? clips[clips.Count - 1].end : 0,
                duration = double.IsInfinity(length) || length <= 0 ? 5 : length
            };
            clips.Add(clip);
            return clip;
        }

        public T CreateMarker<T>(double time) where T : Marker
        {
            T marker = CreateInstance<T>();
            marker.time = time;
            marker.parent = this;
            markers.Add(marker);
            return marker;
        }

        public IEnumerable<IMarker> GetMarkers()
        {
            return markers;
        }

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return Playable.Create(graph, inputCount);
        }

        public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver)
        {
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            return Playable.Null;
        }
    }

    public class PlayableTrack : TrackAsset
    {
    }

    public class MarkerTrack : TrackAsset
    {
    }

    public class TimelineClip
    {
        internal TimelineClip()
        {
        }

        public double start { get; set; }
        public double duration { get; set; }
        public double end => start + duration;
        public Object asset { get; set; }
        public string displayName { get; set; }
    }

    public interface IMarker
    {
        double time { get; set; }
        TrackAsset parent { get; }
    }

    public abstract class Marker : ScriptableObject, IMarker
    {
        public double time { get; set; }
        public TrackAsset parent { get; internal set; }
    }

    [Flags]
    public enum NotificationFlags
    {
        TriggerInEditMode = 1,
        Retroactive = 2,
        TriggerOnce = 4
    }

    public interface INotificationOptionProvider
    {
        NotificationFlags flags { get; }
    }

    [Flags]
    public enum ClipCaps
    {
        None = 0,
        Looping = 1,
        Extrapolation = 2,
        ClipIn = 4,
        SpeedMultiplier = 8,
        Blending = 16,
        All = 31
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public interface IPropertyCollector
    {
    }

    /// <summary>
    /// These attribute constructors drop their arguments, while Unity's attributes keep them
    /// readable: the clip type, the binding type and the colour.
    /// </summary>
    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass)
        {
        }
    }

    public class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type)
        {
        }
    }

    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b)
        {
        }
    }
}
