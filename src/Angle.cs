using UnityEngine;

/// <summary>
/// Angle helpers for aiming.
/// </summary>
public static class Angle
{
    /// <summary>
    /// Angle in degrees of the direction from one point to the other, measured from the x axis
    /// counterclockwise, in the range -180 to 180; a point straight above gives 90.
    /// </summary>
    public static float GetAngle(Vector3 from, Vector3 to)
    {
        return Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
    }
}
