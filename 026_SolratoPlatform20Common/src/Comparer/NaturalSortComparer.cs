/*
 * Compares strings through the Windows CompareStringEx function, using the current culture's name
 * and a flag named for sorting digits as numbers, and offers this through generic and non-generic
 * comparer interfaces on one shared Default instance. Nulls sort before any value in every
 * overload. Objects are compared as IComparable: two strings take the native path, any other pair
 * uses x.CompareTo(y), and an object that is not IComparable counts as null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Solrato.Platform20.Common.Comparer
{
	public class NaturalSortComparer : IComparer<string>, IComparer<object>, IComparer
	{
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "The type NaturalSortComparer is immutable and has no member fields.")]
		public static readonly NaturalSortComparer Default = new NaturalSortComparer();

		private NaturalSortComparer()
		{
			// This is needed so the class can not be inherited from any other outside class.
		}

		public int Compare(string x, string y)
		{
			var nullX = x == null;
			var nullY = y == null;
			if (nullX && nullY)
				return 0;
			if (nullX)
				return -1;
			if (nullY)
				return 1;

			// CompareStringEx returns 1, 2 or 3 for less, equal and greater and 0 on failure;
			// these map to -1, 0 and 1, and failure or any other code reads as equal.
			var result = NativeMethods.CompareStringEx(CultureInfo.CurrentCulture.Name, NativeMethods.SortDigitsAsNumbers, x, x.Length, y, y.Length, IntPtr.Zero, IntPtr.Zero, 0);
			if (result == 0)
			{
				// Function failed.
				return 0;
			}
			if (result == 1)
				return -1; // CSTR_LESS_THAN
			if (result == 2)
				return 0; // CSTR_EQUAL
			if (result == 3)
				return 1; // CSTR_GREATER_THAN
			return 0;
		}

		public int Compare(object x, object y)
		{
			// Example: Compare(new object(), 5) sees null against 5 and returns -1.
			return Compare(x as IComparable, y as IComparable);
		}

		private int Compare(IComparable x, IComparable y)
		{
			var nullX = x == null;
			var nullY = y == null;
			if (nullX && nullY)
				return 0;
			if (nullX)
				return -1;
			if (nullY)
				return 1;

			if (x is string sx && y is string sy)
				return Compare(sx, sy);
			// Mixed types go to x's CompareTo; for example, Compare(5, "a") reaches int's
			// CompareTo, which throws ArgumentException for a string.
			return x.CompareTo(y);
		}

		private static class NativeMethods
		{
			internal const int SortDigitsAsNumbers = 8;

			[DllImport("kernel32.dll", EntryPoint = "CompareStringEx", ExactSpelling = false, CharSet = CharSet.Unicode)]
			internal static extern int CompareStringEx([MarshalAs(UnmanagedType.LPWStr)] string localeName, int flags, [MarshalAs(UnmanagedType.LPWStr)] string x, int xLength, [MarshalAs(UnmanagedType.LPWStr)] string y, int yLength, IntPtr versionInformation, IntPtr reserved, int parameters);
		}
	}
}
