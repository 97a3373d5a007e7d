/*
 * Views a flat array as a row-major grid, where element (x, y) sits at index y * Width + x, and
 * hands out references so elements can be changed in place. Equality and hashing go by the array
 * instance and the dimensions, not by element contents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Common.Collections
{
    public struct UncheckedArray2D<TElement> : IEquatable<UncheckedArray2D<TElement>>
    {
        private readonly TElement[] _array;

        public UncheckedArray2D(int width, int height) : this(new TElement[width * height], width, height)
        {
        }

        public UncheckedArray2D(TElement[] array, int width, int height)
        {
            _array = array ?? throw new ArgumentNullException(nameof(array));
            Width = width;
            Height = height;
            // Rejects arrays whose length doesn't match the dimensions; width 3 and height 2 need
            // a length of exactly 6.
            if (width * height != _array.Length)
            {
                throw new ArgumentException("width * height must be equal to the length of the array");
            }
        }

        public int Length => _array.Length;
        public int Width { get; }
        public int Height { get; }

        [SuppressMessage("Microsoft.Design", "CA1023:IndexersShouldNotBeMultidimensional", Justification = "It is a 2D array. Indexers should be multidimensional.")]
        public ref TElement this[int x, int y] => ref _array[GetIndex(x, y)];

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetIndex(int x, int y)
        {
            return y * Width + x;
        }

        public override bool Equals(object obj)
        {
            return obj is UncheckedArray2D<TElement> d && Equals(d);
        }

        public bool Equals(UncheckedArray2D<TElement> other)
        {
            // Two grids over equal but separate arrays are not equal.
            return _array == other._array &&
                   Width == other.Width &&
                   Height == other.Height;
        }

        public override int GetHashCode()
        {
            int hashCode = -245219459;
            hashCode = hashCode * -1521134295 + EqualityComparer<TElement[]>.Default.GetHashCode(_array);
            hashCode = hashCode * -1521134295 + Width.GetHashCode();
            hashCode = hashCode * -1521134295 + Height.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(UncheckedArray2D<TElement> d1, UncheckedArray2D<TElement> d2)
        {
            return d1.Equals(d2);
        }

        public static bool operator !=(UncheckedArray2D<TElement> d1, UncheckedArray2D<TElement> d2)
        {
            return !(d1 == d2);
        }
    }
}
