/*
 * Stateless vector helpers: a distance test and one bounded step toward a target.
 */
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    public static class Movement
    {
        public static bool IsAtTarget(Vector2 position, Vector2 target, float tolerance)
        {
            return Vector2.Distance(position, target) <= tolerance;
        }

        /// <summary>
        /// One step toward the target, never past it.
        /// </summary>
        public static Vector2 MoveTarget(Vector2 position, Vector2 target, float step)
        {
            Vector2 way = target - position;
            // Returning the target once it lies within one step keeps the result from passing it,
            // as at 3 units away with a step of 5.
            if (way.Length() <= step)
                return target;
            return position + Vector2.Normalize(way) * step;
        }
    }
}
