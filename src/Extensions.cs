using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Extensions
{
    public static List<PlayerAction> Clone<PlayerAction>(this List<PlayerAction> listToClone) where PlayerAction : ICloneable
    {
        // Each item is cloned through ICloneable, so the copy does not share items unless Clone
        // returns the same object.
        return listToClone.Select(item => (PlayerAction)item.Clone()).ToList();
    }
}
