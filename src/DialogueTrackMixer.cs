/*
 * Mixer for a dialogue track. When created, it looks up the srcTimelineManager on the director's
 * GameObject. During play, it hands the lines of each weighted clip to that manager once.
 */
using UnityEngine;
using UnityEngine.Playables;

public class DialogueTrackMixer : PlayableBehaviour
{
    PlayableDirector director;
    srcTimelineManager CurrentTimelineManager;

    public override void OnPlayableCreate(Playable playable)
    {
        // The graph's resolver is the owning PlayableDirector, so the manager has to sit on that
        // same GameObject.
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
                ScriptPlayable<DialogueBehaviour> inputPlayable = (ScriptPlayable<DialogueBehaviour>)playable.GetInput(i);
                DialogueBehaviour input = inputPlayable.GetBehaviour();

                if (Application.isPlaying)
                {
                    // Clips with no lines are skipped. The played flag, which nothing here clears,
                    // stops a clip from restarting the dialogue on every frame it covers.
                    if (input.dialogue.Length > 0 && !input.WasPlayed())
                    {
                        CurrentTimelineManager.StartPlayDialogue(input.CharacterName, input.dialogue);
                        input.SetPlayed(true);
                    }

                }
            }
        }
    }

}
