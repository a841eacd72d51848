/*
 * Reports the named achievement to GameController when a collider with a listed tag enters this
 * trigger, then disables its own collider so it fires once.
 */
using UnityEngine;

public class Achievement : MonoBehaviour {
    public bool HideEditorView;

    [SerializeField]
    private RelevantTags[]
        RelevantCollidersTags =
            new RelevantTags[1]; // lets add multiple colliding objects as then it will be usefull for future devs.

    public string AchievementName = "";
    private Color LineColor = Color.white;
    private bool loaded;

    private void OnTriggerEnter2D(Collider2D col) {
        var isRelevant = false;
        foreach (var rTag in RelevantCollidersTags)
            if (col.tag == rTag.ToString()) {
                isRelevant = true;
                break;
            }

        if (!isRelevant) return;
        if (loaded) return;
        gameObject.GetComponent<Collider2D>().enabled = false;
        Singleton<GameController>.Instance.SetAchievementCompleted(AchievementName);
    }
}
