/*
 * Places a vial of a given type at a center point and answers hit tests against it. The bounding
 * box is computed once, by the vial type, from the center.
 */
using System;
using System.Drawing;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    public sealed class VialDescriptor
    {
        public VialDescriptor(Point center, VialType vialType)
        {
            Center = center;
            VialType = vialType ?? throw new ArgumentNullException(nameof(vialType));
            BoundingBox = VialType.GetCentiMillimeterRectangle(center);
        }

        public Point Center { get; }
        public VialType VialType { get; }
        public Rectangle BoundingBox { get; }

        public bool IsPointWithinVial(Point point)
        {
            // The rectangle test runs first and is cheap; only points inside it reach the shape
            // test of the vial type.
            return BoundingBox.Contains(point) && VialType.IsPointWithinVial(Center, point);
        }

        internal VialDescriptor Clone(VialTypeMapper mapper)
        {
            // The center is kept, while the type is swapped for the one the mapper returns during
            // cloning.
            return new VialDescriptor(Center, mapper.GetVialTypeDuringClone(VialType));
        }
    }
}
