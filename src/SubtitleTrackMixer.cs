/*
 * Mixer that sends UIManager a subtitle every frame, in edit mode and in play mode. It sends the
 * text of the weighted clip and uses that clip's weight as the alpha.
 */
using UnityEngine;
using UnityEngine.Playables;

public class SubtitleTrackMixer : PlayableBehaviour
{
	PlayableDirector director;
    bool clipPlayed;


    public override void OnPlayableCreate(Playable playable)
    {
        director = playable.GetGraph().GetResolver() as PlayableDirector;
    }


    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // When no clip has weight, this empty text and zero alpha are still sent.
        string subtitleText = "";
        float alpha = 0;

        int inputCount = playable.GetInputCount();

        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);

            // During an overlap the later input overwrites both values. For example, weights 0.7
            // on input 0 and 0.3 on input 1 give input 1's text at alpha 0.3.
            if(inputWeight > 0f)
            {
                ScriptPlayable<SubtitleBehaviour> inputPlayable = (ScriptPlayable<SubtitleBehaviour>)playable.GetInput(i);
                SubtitleBehaviour input = inputPlayable.GetBehaviour();
                subtitleText = input.subtitleText;
                alpha = inputWeight;

                if (Application.isPlaying && inputWeight >= 1 && !clipPlayed)
                {
                    clipPlayed = true;
                }
            }
        }

        UIManager.Instance.SetSubtitle(subtitleText, alpha);
    }
}
