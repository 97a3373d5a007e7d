/*
 * Holds a closed interval whose bounds can be changed after construction; Contains includes both
 * ends, and nothing checks that Min is at most Max.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.CurveMath
{
	public class DoubleRange
	{
		public double Min
		{
			get; set;
		}

		public double Max
		{ 
			get; set;
		}

		public DoubleRange(double min, double max)
		{
			Min = min;
			Max = max;
		}

		public bool Contains(double value)
		{
			return Min <= value && value <= Max;
		}

		public override string ToString()
		{
			return "[" + Min + "," + Max + "]";
		}
	}
}
