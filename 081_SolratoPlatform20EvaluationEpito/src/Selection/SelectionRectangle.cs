/*
 * Holds an integer rectangle whose edges all count as inside, with value equality over its bounds;
 * GetFromPoints builds one from two corners given in any order.
 */
using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection
{
    public struct SelectionRectangle
    {
        public SelectionRectangle(int left, int top, int right, int bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }

        /// <summary>
        /// Edges are inclusive, so Left 2 and Right 5 cover 2, 3, 4 and 5, giving Width 4; equal
        /// Left and Right give Width 1.
        /// </summary>
        public int Width => this.Right - this.Left + 1;
        public int Height => this.Bottom - this.Top + 1;

        public bool IsWithin(int x, int y)
        {
            // A point on any edge counts as within, which matches the inclusive Width and Height.
            return IsBetween(Left, x, Right) && IsBetween(Top, y, Bottom);
        }

        static bool IsBetween(int lower, int x, int upper)
        {
            return lower <= x && x <= upper;
        }

        /// <summary>
        /// Arguments come as both x values, then both y values; GetFromPoints(5, 2, 7, 3) gives
        /// Left 2, Top 3, Right 5, Bottom 7.
        /// </summary>
        public static SelectionRectangle GetFromPoints(int x1, int x2, int y1, int y2)
        {
            return new SelectionRectangle(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SelectionRectangle)) return false;
            var otherSelection = (SelectionRectangle)obj;
            return Left == otherSelection.Left
                   && Top == otherSelection.Top
                   && Right == otherSelection.Right
                   && Bottom == otherSelection.Bottom
                   && Width == otherSelection.Width
                   && Height == otherSelection.Height;
        }

        public override int GetHashCode()
        {
            // Folds in the same six values that Equals compares, so equal rectangles hash alike;
            // the multiplications wrap on overflow unless compiled as checked.
            int hash = -1694762004;
            hash = hash * -1521134295 + Left.GetHashCode();
            hash = hash * -1521134295 + Top.GetHashCode();
            hash = hash * -1521134295 + Right.GetHashCode();
            hash = hash * -1521134295 + Bottom.GetHashCode();
            hash = hash * -1521134295 + Width.GetHashCode();
            return hash = hash * -1521134295 + Height.GetHashCode();
        }

        public static bool operator ==(SelectionRectangle rectangle1, SelectionRectangle rectangle2)
        {
            return rectangle1.Equals(rectangle2);
        }

        public static bool operator !=(SelectionRectangle rectangle1, SelectionRectangle rectangle2)
        {
            return !(rectangle1 == rectangle2);
        }
    }
}
