/*
 * Declares a Timeline track that holds text switcher clips and binds to a TextMeshProUGUI
 * component. The track drives those clips through one mixer playable built from
 * TMPTextSwitcherMixerBehaviour.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using TMPro;

namespace DefaultPlayables{
    /// <summary>
    /// Track for text switcher
    /// </summary>
    [TrackColor(0.1394896f, 0.4411765f, 0.3413077f)]
    [TrackClipType(typeof(TMPTextSwitcherClip))]
    [TrackBindingType(typeof(TextMeshProUGUI))]
    public class TMPTextSwitcherTrack : TrackAsset
    {
        /// <summary>
        /// Creates the mixer playable of this track
        /// </summary>
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            // The mixer gets inputCount input slots, one for each clip Timeline connects, so the
            // mixer behaviour can read every clip from its own input.
            return ScriptPlayable<TMPTextSwitcherMixerBehaviour>.Create(graph, inputCount);
        }

        public override void GatherProperties(PlayableDirector director, IPropertyCollector driver)
        {
            base.GatherProperties(director, driver);
        }
    }
}
