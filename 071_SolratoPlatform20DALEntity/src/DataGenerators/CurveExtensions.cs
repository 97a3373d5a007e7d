/*
 * Extension methods that turn a Curve's stored data into usable arrays. Y values come from the
 * first source present: a decoded double array, a compressed byte blob decoded by the
 * "CompressionAlgorithm" metadata entry and the trimmed YType name, or the in-memory list. X
 * values follow the same order, and the last fallback expands delta runs into points.
 * CreateXyValues pairs X and Y, checks that their lengths match and attaches a dip warnings
 * handler. ConvertByteToDouble does the decoding once, in place. Dip warning runs are expanded the
 * same way into one flag per point.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.CurveMath;
using Curve = Solrato.Platform20.DAL.Entity.Models.Curve;

namespace Solrato.Platform20.DAL.Entity.DataGenerators
{
	/// <summary>
	/// Curve extensions.
	/// </summary>
	public static class CurveExtensions
	{
		/// <summary>
		/// Is this a NTV curve?
		/// </summary>
		/// <param name="curve">Curve.</param>
		/// <returns>True if NTV curve.</returns>
		public static bool IsDeltaCurve(this Curve curve)
		{
			if (curve == null) throw new ArgumentNullException("curve");
			// A curve counts as delta-encoded only when it has at least one XDeltaValues entry; a
			// null or empty list gives false.
			if ((curve.XDeltaValues != null) && (curve.XDeltaValues.Count > 0)) return true;
			return false;
		}

		/// <summary>
		/// Is this a Sensorgram curve?
		/// </summary>
		/// <param name="curve">Curve.</param>
		/// <returns>True if sensorgram curve.</returns>
		public static bool IsSensorgramCurve(this Curve curve)
		{
			if (curve == null) throw new ArgumentNullException("curve");
			// Only the three sensorgram-family types qualify; None, Temperature, Generic, Rmin and
			// Dip return false.
			return (curve.CurveType == CurveType.Sensorgram || curve.CurveType == CurveType.SensorgramReferenceSubtracted || curve.CurveType == CurveType.SensorgramOther);
		}

		/// <summary>
		/// Create XyValues from curve.
		/// </summary>
		/// <param name="curve">Curve.</param>
		/// <returns>XyValues.</returns>
		public static XyValues CreateXyValues(this Curve curve)
		{
			if (curve == null) throw new ArgumentNullException("curve");
			double[] yValues = CreateYValues(curve);
			if (yValues == null) throw new InvalidOperationException("Y-values == null.");
			float[] xValues = CreateXValues(curve, yValues.Length);
			if (xValues == null) throw new InvalidOperationException("X-values == null.");
			if (xValues.Length != yValues.Length) throw new InvalidOperationException("X-values length != Y-values length.");
            // The handler's constructor throws ArgumentNullException when curve.DipWarnings is
            // null.
            var warningsHandler = new DipWarningsHandler(curve.DipWarnings);
			return new XyValues(xValues, yValues, warningsHandler);
		}

		/// <summary>
		/// Create XyValues using adjustments.
		/// </summary>
		/// <param name="curve">Curve.</param>
		/// <param name="xAdjustment">X-axis adjustment.</param>
		/// <param name="yAdjustment">Y-axis adjustment.</param>
		/// <returns>XyValues.</returns>
		public static XyValues CreateXyValues(this Curve curve, float xAdjustment, double yAdjustment)
		{
			if (curve == null) throw new ArgumentNullException("curve");
			XyValues xyValues = curve.CreateXyValues();
			// The arrays handed to XyValues are cloned, newly decoded or newly built from lists,
			// so applying offsets here leaves the curve's stored values unchanged.
			xyValues.AddOffset(xAdjustment, yAdjustment);
			return xyValues;
		}

		/// <summary>
		/// Convert byte arrays to doubles.
		/// </summary>
		/// <param name="curve">Curve.</param>
		public static void ConvertByteToDouble(this Curve curve)
		{
			if (curve == null) throw new ArgumentNullException("curve");
			// Precondition: compressed Y bytes exist and no decoded doubles do, so a second call
			// throws.
			if (curve.YValues == null || curve.YValuesDouble != null) throw new InvalidOperationException("Y-values already converted to Single[].");
			if (curve.XValues != null)
			{
				// The ?. passes null to CompressionAlgorithmFromString when the metadata has no
				// CompressionAlgorithm entry.
				var xCompressionAlgorithm = (curve.CurveMetaDataCollection.FirstOrDefault(x => x.Key == "CompressionAlgorithm")?.Value).CompressionAlgorithmFromString();
				curve.XValuesSingle = curve.XValues.Decompress(xCompressionAlgorithm).ToSingleArray();
				// Clearing the byte field and the list afterwards makes later readers such as
				// CreateXValues take the XValuesSingle path.
				curve.XValues = null;
			}
			curve.XvalueList = null;
			if (curve.YValues != null)
			{
				var compressionAlgorithm = (curve.CurveMetaDataCollection.FirstOrDefault(x => x.Key == "CompressionAlgorithm")?.Value).CompressionAlgorithmFromString();
				if (curve.YType?.Trim() == typeof(float).FullName)
				{
					curve.YValuesDouble = Array.ConvertAll(curve.YValues.Decompress(compressionAlgorithm).ToSingleArray(), value => (double)value);
				}
				if (curve.YType?.Trim() == typeof(int).FullName)
				{
					// Int-encoded values are scaled with YScale when it is set; otherwise the
					// scale argument passed is 4.
					curve.YValuesDouble = curve.YScale.HasValue
												  ? curve.YValues.Decompress(compressionAlgorithm).ToDoubleArray(curve.YScale.Value)
												  : curve.YValues.Decompress(compressionAlgorithm).ToDoubleArray(4);
				}
			}
			curve.YValues = null;
		}

		/// <summary>
		/// Creates the Y values for a curve.
		/// </summary>
		/// <param name="curve">Curve.</param>
		/// <returns>Array of doubles.</returns>
		public static double[] CreateYValues(this Curve curve)
		{
			if (curve == null) throw new ArgumentNullException("curve");
			// The cached doubles are cloned so callers can change the result without altering the
			// curve.
			if (curve.YValuesDouble != null) return (double[])curve.YValuesDouble.Clone();
			if (curve.YValues != null)
			{
				var compressionAlgorithm = (curve.CurveMetaDataCollection.FirstOrDefault(x => x.Key == "CompressionAlgorithm")?.Value).CompressionAlgorithmFromString();
			    if (curve.YType?.Trim() == typeof(float).FullName)
				{
					return Array.ConvertAll(curve.YValues.Decompress(compressionAlgorithm).ToSingleArray(), value => (double)value);
				}
			    if (curve.YType?.Trim() == typeof(int).FullName)
			    {
			        return curve.YScale.HasValue
			                   ? curve.YValues.Decompress(compressionAlgorithm).ToDoubleArray(curve.YScale.Value)
			                   : curve.YValues.Decompress(compressionAlgorithm).ToDoubleArray(4);
			    }
			}
			// A byte blob whose YType is neither float nor int falls through to this list; with no
			// list the result is an empty array, not null.
			if ((curve.YvalueList != null) && (curve.YvalueList.Count > 0)) return curve.YvalueList.ToArray();
			return new double[0];
		}

		/// <summary>
		/// Get number of Y values in the curve.
		/// </summary>
		/// <param name="curve">Curve.</param>
		/// <returns>Number of curve Y values.</returns>
		public static int NumberOfValues(this Curve curve)
		{
			if (curve.YValuesDouble != null)
			{
				return curve.YValuesDouble.Length;
			}
			if (curve.YValues != null)
			{
				if (curve.YType?.Trim() == typeof(float).FullName)
				{
					// Counts values without decompressing, at four bytes per value for both
					// encodings.
					return curve.YValues.Length/4;
				}
			    if (curve.YType?.Trim() == typeof(int).FullName)
			    {
			        return curve.YValues.Length / 4;
			    }
			}
			if ((curve.YvalueList != null) && (curve.YvalueList.Count > 0)) return curve.YvalueList.Count;
			return 0;
		}

		/// <summary>
		/// Does curve have dip values.
		/// </summary>
		/// <param name="curve">The curve.</param>
		public static bool HasDipWarningsValues(this Curve curve)
		{
			if (curve == null) throw new ArgumentNullException("curve");
			if (curve.DipWarnings != null)
			{
				// True only if some warning has a nonzero Flag; an empty collection gives false.
				return curve.DipWarnings.Any(c => c.Flag != 0);
			}
			return false;
		}

		/// <summary>
		/// Gets dip values of a curve.
		/// </summary>
		/// <param name="curve">The curve.</param>
		/// <param name="length">Length of dips.</param>
		public static int[] GetDipWarningsValues(this Curve curve, int length)
		{
			if (curve == null) throw new ArgumentNullException("curve");

			if (curve.DipWarnings != null)
			{
				var dipWarningValues = CreateDipWarningsValues(curve.DipWarnings.ToList(), length);

				// The expanded array is cached only while DipWarningList is empty, so the first
				// call fixes its contents. Later calls still return a new array but leave the list
				// unchanged.
				if (!curve.DipWarningList.Any())
				{
					curve.DipWarningList.AddRange(dipWarningValues);
				}

				return dipWarningValues;
			}

			// Null, not an empty array, signals that the curve has no dip warning collection.
			return null;
		}

		private static float[] CreateXValues(Curve curve, int length)
		{
			if (curve.XValuesSingle != null)
			{
				if (curve.XValuesSingle.Length != length) throw new ArgumentException("XValuesSingle.Length != length", "length");
				return (float[])curve.XValuesSingle.Clone();
			}
			if (curve.XValues != null)
			{
				var compressionAlgorithm = (curve.CurveMetaDataCollection.FirstOrDefault(x => x.Key == "CompressionAlgorithm")?.Value).CompressionAlgorithmFromString();
				float[] xValues = curve.XValues.Decompress(compressionAlgorithm).ToSingleArray();
				if (xValues.Length != length) throw new ArgumentException("xValues.Length != length", "length");
				return xValues;
			}
			// X sources are tried in the same order as for Y: decoded floats, compressed bytes,
			// the list, then delta runs. Enumerable.ToList throws ArgumentNullException if
			// XDeltaValues is null.
			if ((curve.XvalueList != null) && (curve.XvalueList.Count > 0)) return curve.XvalueList.ToArray();
			return CreateXValues(curve.XDeltaValues.ToList(), length);
		}

		private static float[] CreateXValues(System.Collections.Generic.IList<XDeltaValue> list, int length)
		{
			if (length < 0) throw new ArgumentException("length < 0", "length");
			var xValues = new float[length];
			if ((list == null) || (list.Count == 0) || (length == 0)) return xValues;
			int pos = 0;
			// Only the first entry's Offset seeds the running value; the Offsets of later entries
			// are ignored.
			decimal calcValue = list[0].Offset ?? 0.0m;
			for (var listIndex = 0; listIndex < list.Count; listIndex++)
			{
				// Each entry covers the points from its Index (0 for the first entry) up to the
				// next entry's Index or to length. Example: {Index 0, Delta 0.5, Offset 10},
				// {Index 3, Delta 1} with length 5 gives 10, 10.5, 11, then 11.5, 12.5.
				int numberOfValues = ((listIndex + 1 < list.Count) ? list[listIndex + 1].Index : length) - ((listIndex > 0) ? list[listIndex].Index : 0);
				decimal delta = list[listIndex].DeltaValue;
				for (int item = 0; item < numberOfValues; item++)
				{
					xValues[pos++] = (float)(calcValue + item*delta);
				}
				// The run's end value carries into the next run, so the X values continue without
				// a jump. Arithmetic stays in decimal until the cast to float.
				calcValue = calcValue + (numberOfValues*delta);
			}
			return xValues;
		}

		private static int[] CreateDipWarningsValues(System.Collections.Generic.IList<DipWarning> list, int length)
		{
			if (length < 0) throw new ArgumentException("length < 0", "length");

			var dipWarningsValues = new int[length];
			if ((list == null) || (list.Count == 0) || (length == 0)) return dipWarningsValues;

			int pos = 0;
			// Sorting by Index makes the run boundaries below ascend; the X delta list above is
			// used in the order given.
			list = list.OrderBy(x => x.Index).ToList();

            for (var listIndex = 0; listIndex < list.Count; listIndex++)
			{
                // Every point takes the Flag of the run it falls in. Example: {Index 0, Flag 0},
                // {Index 4, Flag 2} with length 6 gives 0, 0, 0, 0, 2, 2.
                int numberOfValues = ((listIndex + 1 < list.Count) ? list[listIndex + 1].Index : length) - ((listIndex > 0) ? list[listIndex].Index : 0);
		        for (int i = 0; i < numberOfValues; i++)
		        {
		            dipWarningsValues[pos++] = list[listIndex].Flag;
		        }
			}

            return dipWarningsValues;
		}
	}
}
