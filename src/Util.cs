/*
 * Static helpers: tag matching against an enum list, wrapping an angle into the -180..180 range,
 * and a sign comparison.
 */
using Febucci.UI.Core.Parsing;
using UnityEngine;

public class Util
{
    public static bool ColliderHasPermission(string collider_tag, RelevantTags[] RelevantCollidersTags){
        foreach (RelevantTags tag in RelevantCollidersTags) { 
            // Compares the tag with each enum value's name, so the tag must equal that name
            // exactly.
            if(collider_tag == tag.ToString())
                return true;
        }
        return false;
    }

    public static float ToEulerAngles(float number)
    {
        // Examples: 270 gives -90, and 540 recurses on 540 % 360 = 180 and gives 180. For
        // negatives, -270 gives 90, and -540 recurses on -180 (C# % keeps the sign) and gives
        // -180.
        if (number >= 0)
        {
            if (number >= 0 && number <= 180)
                return number;
            else if (number > 180 && number <= 360)
                return number - 360;
            else
                return ToEulerAngles(number % 360);
        }
        else
        {
            if (number < 0 && number >= -180)
                return number;
            else if (number == -180)
                return 180;
            else if (number < -180 && number >= -360)
                return number + 360;
            else
                return ToEulerAngles(number % 360);
        }
    }

    public static bool sameSign(float num1, float num2)
    {
        // Zero counts as matching either sign, so sameSign(0, -5) is true.
        if (num1 > 0 && num2 < 0)
            return false;
        else if (num1 < 0 && num2 > 0)
            return false;
        else return true;
    }
}
