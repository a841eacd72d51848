/*
 * Builds the mixer for a time machine track. It first walks the track's clips to record each
 * marker label's start time for jump-to-marker lookups. It also sets each clip's editor display
 * name from its action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackColor(0.7366781f, 0.3261246f, 0.8529412f)]
[TrackClipType(typeof(TimeMachineClip))]
public class TimeMachineTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        var playable = ScriptPlayable<TimeMachineMixerBehaviour>.Create(graph, inputCount);
        var mixer = playable.GetBehaviour();

        mixer.markerClips = new Dictionary<string, double>();
        foreach (var clip in GetClips())
        {
            // Each clip is cast to TimeMachineClip, so a clip of any other asset type would throw
            // here.
            TimeMachineClip tmclip = (TimeMachineClip)clip.asset;
            string tmname = clip.displayName;
            switch (tmclip.action)
            {
                case TimeMachineBehaviour.TimeMachineAction.Pause:
                    tmname = "||";
                    break;
                case TimeMachineBehaviour.TimeMachineAction.Marker:
                    tmname = "● " + tmclip.markerLabel;
                    // Only the first clip with a given label, in GetClips order, is registered. A
                    // duplicate label therefore jumps to that earlier clip's start.
                    if (!mixer.markerClips.ContainsKey(tmclip.markerLabel))
                        mixer.markerClips.Add(tmclip.markerLabel, clip.start);
                    break;
                case TimeMachineBehaviour.TimeMachineAction.JumpToMarker:
                    tmname = "↩\uFE0E  " + tmclip.markerToJumpTo;
                    break;
                case TimeMachineBehaviour.TimeMachineAction.JumpToTime:
                    // Clips with other actions keep their existing display name, which is written
                    // back unchanged.
                    tmname = "↩ " + tmclip.timeToJumpTo.ToString();
                    break;
            }
            clip.displayName = tmname;
        }

        return playable;
    }
}
