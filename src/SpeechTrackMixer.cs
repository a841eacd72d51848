/*
 * Mixer for a speech track that works with the srcTimelineManager found on the director's
 * GameObject. In play mode, the first weighted frame of a clip shows its text. Once that clip's
 * weight falls back to zero, its text is erased a single time.
 */
using UnityEngine;
using UnityEngine.Playables;



public class SpeechTrackMixer : PlayableBehaviour
{
    PlayableDirector director;
    srcTimelineManager CurrentTimelineManager;

    public override void OnPlayableCreate(Playable playable)
    {
        director = playable.GetGraph().GetResolver() as PlayableDirector;
        CurrentTimelineManager = director.transform.GetComponent<srcTimelineManager>();
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        int inputCount = playable.GetInputCount();

        for (int i = 0; i < inputCount; i++)
        {
            if (playable.GetInputWeight(i) > 0f)
            {
                ScriptPlayable<SpeechBehaviour> inputPlayable = (ScriptPlayable<SpeechBehaviour>)playable.GetInput(i);
                SpeechBehaviour input = inputPlayable.GetBehaviour();

                if (Application.isPlaying)
                {
                    // The played flag makes the trigger fire on the first weighted frame only.
                    // With PlaySound set, the overload that also plays the audio event is used.
                    if (!input.WasPlayed())
                    {
                        if (input.PlaySound)
                            CurrentTimelineManager.SpeechTrigger(input.TextMessage, input.Type, input.TextAudio);
                        else
                            CurrentTimelineManager.SpeechTrigger(input.TextMessage, input.Type);

                        input.SetPlayed(true);
                    }
                }
            }
            else
            {
                // Zero-weight inputs are checked too, so a shown clip is erased as soon as the
                // playhead leaves it. The erased flag keeps later frames from erasing it again.
                ScriptPlayable<SpeechBehaviour> inputPlayable = (ScriptPlayable<SpeechBehaviour>)playable.GetInput(i);
                SpeechBehaviour input = inputPlayable.GetBehaviour();

                if (input.WasPlayed() && !input.WasErased())
                {
                    input.SetErased(true);
                    CurrentTimelineManager.SpeechErase(input.Type);
                }
            }
        }
    }
}
