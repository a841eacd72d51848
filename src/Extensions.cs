/*
 * Copies a list by calling Clone on each element and casting the result back to T, so how deep
 * each copy goes depends on that type's Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Extensions
{
    public static List<T> Clone<T>(this List<T> listToClone) where T : ICloneable
    {
        return listToClone.Select(item => (T)item.Clone()).ToList();
    }
}
