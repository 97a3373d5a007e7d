/*
 * Answers per-curve value queries for table columns. It finds the point for a curve key in the
 * concentration data model's thumbnail groups and reads that point's values. Values that depend on
 * channel normalization are read in After mode when any channel normalization is available, and in
 * Before mode otherwise. Concentrations, averages, CV and compared-to-expected values come back
 * null for points that are not included. The measured value, calibration number and normalization
 * fields are read whether or not the point is included.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table
{
	internal class PointValueProvider : IPointValueProvider
	{
		private readonly ConcentrationDataModel _concentrationDataModel;

		/// <summary>
		/// This is re-evaluated on every access, so it follows changes to the data model's
		/// normalization availability.
		/// </summary>
		private ChannelNormalizationMode Mode => _concentrationDataModel.IsAnyChannelNormalizationAvailable
			? ChannelNormalizationMode.After
			: ChannelNormalizationMode.Before;

		public PointValueProvider(ConcentrationDataModel concentrationDataModel)
		{
			_concentrationDataModel = concentrationDataModel;
		}

		public short? GetChannelNormalizationCycleNumber(IKey curveKey)
		{
			return GetPoint(curveKey).ChannelNormalizationCycleNumber;
		}

		public TableCalibrationValue GetCalibrationCurveNumber(IKey curveKey)
		{
			// The number is wrapped even when it is null, so this never returns null, unlike the
			// concentration getters, which return null for excluded points.
			return new TableCalibrationValue(GetPoint(curveKey).CalibrationCurveNumber);
		}

		public int? GetChannelNormalizationRunNumber(IKey curveKey)
		{
			return GetPoint(curveKey).ChannelNormalizationRunNumber;
		}

		public float? GetAverageCalculatedConcentration(IKey curveKey)
		{
			return GetPointIfIncluded(curveKey)?.GetAverageCalculatedConcentration(Mode);
		}

		public double? GetChannelNormalizationFactor(IKey curveKey)
		{
			return GetPoint(curveKey).ChannelNormalizationFactor;
		}

		public double? GetMeasuredValue(IKey curveKey)
		{
			return GetPoint(curveKey).GetMeasuredValue(Mode);
		}

		public double? GetAverageComparedToExpectedPercent(IKey curveKey)
		{
			return GetPointIfIncluded(curveKey)?.GetAverageComparedToExpectedPercent(Mode);
		}

		public double? GetCoefficientOfVariationPercent(IKey curveKey)
		{
			return GetPointIfIncluded(curveKey)?.GetCoefficientOfVariationPercent(Mode);
		}

		public double? GetComparedToExpectedPercent(IKey curveKey)
		{
			return GetPointIfIncluded(curveKey)?.GetComparedToExpectedPercent(Mode);
		}

		public TableConcentrationValue GetCalculatedConcentration(IKey curveKey)
		{
			PointModel point = GetPointIfIncluded(curveKey);
			return point == null ? null : new TableConcentrationValue(point.GetCalculatedConcentration(Mode));
		}

		public TableConcentrationValue GetMeasuredConcentration(IKey curveKey)
		{
			PointModel point = GetPointIfIncluded(curveKey);
			return point == null ? null : new TableConcentrationValue(point.GetMeasuredConcentration(Mode));
		}

		/// <summary>
		/// Exclusion is the only reason the included-only getters return null instead of a value.
		/// </summary>
		private PointModel GetPointIfIncluded(IKey curveKey)
		{
			PointModel point = GetPoint(curveKey);
			return point.Included ? point : null;
		}

		/// <summary>
		/// Groups are searched in order, and the first non-null point wins. When no group has the
		/// key, the result is null, and every public method then throws NullReferenceException when
		/// it dereferences it.
		/// </summary>
		private PointModel GetPoint(IKey curveKey)
		{
			return _concentrationDataModel.ThumbnailGroups.Select(g => g.GetPointIfExists(curveKey))
				.FirstOrDefault(p => p != null);
		}
	}
}
