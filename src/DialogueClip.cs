/*
 * Timeline clip asset holding a speaker name, dialogue lines and an input flag set in the editor.
 * Each playable it creates gets a DialogueBehaviour carrying these three values.
 */
using UnityEngine;
using UnityEngine.Playables;

public class DialogueClip : PlayableAsset
{
    public string CharacterName;
    public bool waitPlayerInput;

    public string[] dialogue;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        ScriptPlayable<DialogueBehaviour> playable = ScriptPlayable<DialogueBehaviour>.Create(graph);
        DialogueBehaviour Dialogue = playable.GetBehaviour();
        Dialogue.dialogue = dialogue;
        Dialogue.CharacterName = CharacterName;
        Dialogue.waitPlayerInput = waitPlayerInput;
        return playable;
    }
}
