/*
 * Editor helper that renames its GameObject from cutscene scene names or its mesh's material.
 */
using NaughtyAttributes;
using UnityEngine;

public class renamer : MonoBehaviour
{

    [Button("SetName", EButtonEnableMode.Editor)]
    void GetLayerName()
    {

        var scenes = "";

        if (GetComponent<srcCutsceneLoader>() != null) {
            foreach (var SceneName in GetComponent<srcCutsceneLoader>().ScenesToLoad)
            {

                // Scenes A and B give "Momentum_A; B; "; with no scenes, the name is left
                // unchanged.
                scenes = scenes + SceneName.name+"; ";

            }
        }

        if (scenes != "")
        {
            this.name = "Momentum_" + scenes;
        }
    }

    void GenerateName()
    {
        this.name =  GetComponent<MeshRenderer>().sharedMaterial.name;
    }
}
