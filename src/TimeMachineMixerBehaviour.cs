/*
 * Mixer for a time machine track that, only in play mode, moves the director's time when the
 * playhead enters a jump clip whose condition holds. Jump-to-time clips set the time directly.
 * Jump-to-marker clips look up their target in markerClips, which TimeMachineTrack fills with
 * marker start times before returning this mixer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class TimeMachineMixerBehaviour : PlayableBehaviour
{
	PlayableDirector director;
	public Dictionary<string, double> markerClips;

    public override void OnPlayableCreate(Playable playable)
    {
        director = playable.GetGraph().GetResolver() as PlayableDirector;       
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        if (!Application.isPlaying)
            return;


        int inputCount = playable.GetInputCount();

        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);
            ScriptPlayable<TimeMachineBehaviour> inputPlayable = (ScriptPlayable<TimeMachineBehaviour>)playable.GetInput(i);
            TimeMachineBehaviour input = inputPlayable.GetBehaviour();
            
            // A clip jumps once each time the playhead reaches it, so it is re-armed once left.
            if (inputWeight == 0f)
                input.clipExecuted = false;

            // A clip whose condition fails stays armed and is tested again on each later frame it
            // covers.
            if (inputWeight > 0f && input.clipExecuted == false)
            {          
                switch(input.action)
                {
                    case TimeMachineBehaviour.TimeMachineAction.JumpToMarker:
                    case TimeMachineBehaviour.TimeMachineAction.JumpToTime:
                        if(input.ConditionMet())
                        {
                            if(input.action == TimeMachineBehaviour.TimeMachineAction.JumpToTime)
                                ((PlayableDirector)playable.GetGraph().GetResolver()).time = input.timeToJumpTo;
                            else
                            {
                                // The label has to be registered by a Marker clip on the same
                                // track. An unknown label makes this lookup throw
                                // KeyNotFoundException.
                                double markerTime = markerClips[input.markerToJumpTo];
                                ((PlayableDirector) playable.GetGraph().GetResolver()).time = markerTime;
                            }
                            input.clipExecuted = true;
                        }
                        break;

                    // Pause clips do nothing here. Marker clips have no case at all, so they also
                    // do nothing.
                    case TimeMachineBehaviour.TimeMachineAction.Pause:
                        break;
                }
            }
        }
    }
}
