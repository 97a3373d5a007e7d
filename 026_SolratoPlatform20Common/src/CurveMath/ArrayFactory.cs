using System;
using System.Linq;

namespace Solrato.Platform20.Common.CurveMath
{
	public static class ArrayFactory
	{
		/// <summary>
		/// Creates an evenly spread array of points from xStart to xEnd.
        /// if pointCount==1 the xStart is the only returned value
		/// </summary>
		/// <param name="xStart">The first point returned</param>
		/// <param name="xEnd">The last point returned</param>
		/// <param name="pointCount">Number of points to separate xStart and xEnd into.</param>
		/// <returns>An array of ordered values from xStart to xEnd</returns>
		public static double[] CreateLinearArray(double xStart, double xEnd, int pointCount)
		{
			if (pointCount < 1)
			{
				throw new ArgumentOutOfRangeException(nameof(pointCount));
			}

            if (pointCount == 1)
            {
                return new[] { xStart };
            }

			var step = (xEnd - xStart) / (pointCount - 1);

			var returnValues = new double[pointCount];

			returnValues[0] = xStart;
			for (int i = 1; i < pointCount-1; i++)
			{
				returnValues[i] = xStart + i * step;
			}
			returnValues[pointCount - 1] = xEnd;

			return returnValues;
		}

		/// <summary>
		/// Create an array of logarithmically evenly spread points from xStart to xEnd
		/// </summary>
		/// <param name="xStart">The first point</param>
		/// <param name="xEnd">The last point</param>
		/// <param name="pointCount">The number of points to separate xStart and xEnd by</param>
		/// <returns>An array of values from xStart to xEnd</returns>
		public static double[] CreateLogarithmicArray(double xStart, double xEnd, int pointCount)
		{
			if (pointCount < 1)
			{
				throw new ArgumentOutOfRangeException(nameof(pointCount));
			}
            
            if (pointCount == 1)
            {
                return new[] { xStart };
            }

            var lXStart = Math.Log10(xStart);
			var lXEnd = Math.Log10(xEnd);

			var returnValues = CreateLinearArray(lXStart, lXEnd, pointCount);
            returnValues[0] = xStart;
			for (int i = 1; i < pointCount-1; i++)
			{
				returnValues[i] = Math.Pow(10, returnValues[i]);
			}
			returnValues[pointCount-1] = xEnd;

			return returnValues;
		}
	}
}
