/*
 * Editor-time tool, run from inspector buttons and also in edit mode, that rewrites drawing order
 * for the SpriteRenderers under this object. SetLayerOrder gives each renderer the chosen sorting
 * layer and a negative order from its rounded world z plus its place in the child list, and it can
 * rename objects on the way. Reset sets every order back to zero on the same layer. The two
 * reorder buttons change only sibling order: one sorts by ascending z, the other reverses sprite
 * order. GetLayerName stores a base name, which SetLayerOrder then uses to rename this object.
 */
using System.Linq;
using UnityEngine;
using NaughtyAttributes;

namespace EMG.Util
{
    [ExecuteInEditMode]
    public class SetSortingLayer : MonoBehaviour
    {
        [SortingLayer]
        public int SpriteSortingLayer;

        [ReadOnly]
        [SerializeField]
        private string objectName = "";


        private int _orderInLayerStart;

        public int LayerMultiplier = 10;

        public bool RenameGameobjects;


        [Button("GetLayerName", EButtonEnableMode.Editor)]
        private void GetLayerName()
        {
            objectName = name;
        }


        [Button("SetLayerOrder", EButtonEnableMode.Editor)]
        private void SetLayerOrder()
        {
            runSetLayersOrder();
            // for rename the gameobject
            if (objectName != "")
                name = objectName + " (" + SortingLayer.IDToName(SpriteSortingLayer) + ") (" + SortingLayer.GetLayerValueFromID(SpriteSortingLayer) + ")";
        }


        [Button("ReorderByZIndex", EButtonEnableMode.Editor)]
        private void ReorderByZIndex()
        {
            runSortLayersByZIndex();
        }

        [Button("ReorderReverse", EButtonEnableMode.Editor)]
        private void ReorderReverse()
        {
            runSortLayersReverse();
        }

        [Button("Reset", EButtonEnableMode.Editor)]
        private void ResetOrder()
        {
            ResetLayers();
        }

        private void runSetLayersOrder()
        {
            int count = 0;

            SpriteRenderer[] array = GetComponentsInChildren<SpriteRenderer>();


            int val = 0;
            // Resets to zero on each run, so the first renderer found always has an offset of 0.
            _orderInLayerStart = 0;
            foreach (SpriteRenderer item in array)
            {
                // Example with multiplier 10: the third renderer (offset 2) sits at z 1.4, which
                // rounds to 1. Then val = (1 + 2) * 10 = 30 and sortingOrder = -30, so a greater z
                // or a later place in the list draws further back.
                val = (Mathf.RoundToInt(item.gameObject.transform.position.z) + _orderInLayerStart) * LayerMultiplier;
                item.sortingOrder = -val;
                item.sortingLayerID = SpriteSortingLayer;

                if (RenameGameobjects)
                {
                    // for rename the gameobject
                    var goName = "[" + val + "]" + item.sprite.name;
                    // The name uses the positive val, so a renderer at order -30 gets a name
                    // beginning with "[30]".
                    item.gameObject.name = goName;
                }


                ++_orderInLayerStart;
                ++count;
            }

            Debug.Log(array.Count() + " Layers re-ordered");
        }

        private void runSortLayersByZIndex()
        {
            Transform[] quads = GetComponentsInChildren<Transform>();

            // The array also holds this object's own Transform. Sibling indices are given in
            // ascending z, so for direct children the lowest z ends up first.
            quads = quads.OrderBy(quad => quad.transform.position.z).ToArray();

            for (int i = 0; i < quads.Length; i++)
            {
                quads[i].gameObject.transform.SetSiblingIndex(i);
            }
        }

        private void runSortLayersReverse()
        {
            SpriteRenderer[] quads = GetComponentsInChildren<SpriteRenderer>();

            // Sorting by descending current sibling index and then giving indices 0, 1, 2 in that
            // order reverses the order of the sprite objects.
            quads = quads.OrderByDescending(quad => quad.transform.GetSiblingIndex()).ToArray();

            for (int i = 0; i < quads.Length; i++)
            {
                quads[i].gameObject.transform.SetSiblingIndex(i);
            }
        }


        public void ResetLayers()
        {
            SpriteRenderer[] array = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer item in array)
            {
                item.sortingOrder = 0;
                item.sortingLayerID = SpriteSortingLayer;
            }
        }
    }
}
