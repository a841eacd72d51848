/*
 * Extension helpers that search a transform's children by tag or name. FindObjectsWithTag walks
 * all descendants depth-first; FindFirstObjectWithTag, FindChildrenWithName and GetAllChilds look
 * only at direct children.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions
{

    public static List<GameObject> FindObjectsWithTag(this Transform parent, string tag)
    {
        List<GameObject> taggedGameObjects = new List<GameObject>();

        // A match is added before its own descendants, so parent > A (tagged) > B (tagged) gives
        // [A, B]; a parent with no children returns an empty list.
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.tag == tag)
            {
                taggedGameObjects.Add(child.gameObject);
            }

            if (child.childCount > 0)
            {
                taggedGameObjects.AddRange(FindObjectsWithTag(child, tag));
            }
        }

        return taggedGameObjects;
    }

    public static GameObject FindFirstObjectWithTag(this Transform parent, string tag)
    {
        List<GameObject> taggedGameObjects = new List<GameObject>();

        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.tag == tag)
            {
                // Returns the first direct child in sibling order whose tag matches; grandchildren
                // are not searched, and null means none matched.
                return child.gameObject;
            }
        }

        return null;
    }

    public static List<GameObject> FindChildrenWithName(this Transform parent, string name)
    {
        List<GameObject> namedGameObjects = new List<GameObject>();

        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            // Uses exact, case-sensitive string equality; every child with that name is returned,
            // in sibling order.
            if (child.name == name)
            {
                namedGameObjects.Add(child.gameObject);
            }
        }

        return namedGameObjects;
    }

    public static List<GameObject> GetAllChilds(this GameObject Go)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < Go.transform.childCount; i++)
        {
            list.Add(Go.transform.GetChild(i).gameObject);
        }
        return list;
    }
}
