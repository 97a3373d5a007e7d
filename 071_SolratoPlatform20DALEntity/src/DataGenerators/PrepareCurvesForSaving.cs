using System;
using Solrato.Platform20.DAL.Entity.Models;
using System.Linq;
using System.Threading.Tasks;

namespace Solrato.Platform20.DAL.Entity.DataGenerators
{
	/// <summary>
	/// Prepare compressed curves for saving class.
	/// </summary>
	public static class PrepareCurvesForSaving
	{
		/// <summary>
		/// Gets or sets the compression algorithm to use in preparation for curves for saving.
		/// </summary>
		public static CompressionAlgorithm SelectedCompressionAlgorithm { get; set; }

		/// <summary>
		/// Prepares the cycle for save.
		/// </summary>
		/// <param name="cycleToPrepare">Cycle to prepare.</param>
		public static void PrepareForSave(Cycle cycleToPrepare)
		{
			// Locking the collection keeps other users of the same lock out while the curves are
			// encoded.
			lock (cycleToPrepare.Curves)
			{
				Parallel.ForEach(cycleToPrepare.Curves, curve =>
					{
						// Each curve records the algorithm used, since the readers look up this
						// key to decompress.
						var compressionAlgorithm = new CurveMetaData { Key = "CompressionAlgorithm", Value = SelectedCompressionAlgorithm.ToValueString(), ValueType = 0 };
						curve.CurveMetaDataCollection.Add(compressionAlgorithm);

						if (curve.YType == typeof(int).FullName)
						{
							curve.YValues = curve.YvalueList.ToArray().ToIntegerByteArray(curve.YScale.HasValue ? curve.YScale.Value : 4).Compress(SelectedCompressionAlgorithm);
						}
						else if (curve.YType == typeof(float).FullName)
						{
							curve.YValues = Array.ConvertAll(curve.YvalueList.ToArray(), value => (float)value).ToByteArray().Compress(SelectedCompressionAlgorithm);
						}
						// Delta curves keep their step list as the x-axis, so raw x-values are
						// stored only for other curves.
						if (!curve.IsDeltaCurve())
						{
							curve.XValues = curve.XvalueList.ToArray().ToByteArray().Compress(SelectedCompressionAlgorithm);
						}
					});
			}
		}
	}
}
