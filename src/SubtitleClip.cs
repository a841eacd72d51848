/*
 * Timeline clip asset holding a subtitle line and an input flag. Each playable it creates gets a
 * SubtitleBehaviour with these two values.
 */
using UnityEngine;
using UnityEngine.Playables;

public class SubtitleClip : PlayableAsset
{
    public string subtitleText;
    public bool waitPlayerInput;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        ScriptPlayable<SubtitleBehaviour> playable = ScriptPlayable<SubtitleBehaviour>.Create(graph);
        SubtitleBehaviour subtitle = playable.GetBehaviour();
        subtitle.subtitleText = subtitleText;
        subtitle.waitPlayerInput = waitPlayerInput;
        return playable;
    }

}
