/*
 * Immutable float vector for the graph layout, with both components fixed at construction and
 * subtraction, scaling and length built on them.
 */
using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    /// <summary>
    /// A two-dimensional vector of the network graph layout.
    /// </summary>
    public struct Vector2
    {
        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }
        public float Y { get; }

        public static Vector2 Zero => new Vector2(0, 0);

        public float LengthSquared => X * X + Y * Y;

        /// <summary>
        /// Takes the square root of LengthSquared in double and narrows it back to float; for
        /// example, (3, 4) gives 25 and then 5.
        /// </summary>
        public float Length => (float)Math.Sqrt(LengthSquared);

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);

        public static Vector2 operator *(Vector2 v, float factor) => new Vector2(v.X * factor, v.Y * factor);
    }
}
