/*
 * Builds thumbnail models from concentration groups. In serial mode a thumbnail holds all of its
 * group's data. In parallel mode a group is split into one thumbnail per calibration-curve
 * solution. Sample and control points stay in a thumbnail only if their calibration curve number
 * belongs to one of that solution's curves. Trends and channel normalizations are shared whole by
 * each thumbnail. IsThumbnailGroupValid applies the same number check to an existing thumbnail.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories
{
	public static class ConcentrationThumbnailGroupFactory
	{
		public static ConcentrationThumbnailGroupModel CreateSerial(ConcentrationGroupModel group)
		{
			return new ConcentrationThumbnailGroupModel(group.GroupKey,
				group.CalibrationCurves, group.CalibrationTrends, group.CalibrationTrendCurves,
				group.IncludedAndExcludedSamplePoints, group.IncludedAndExcludedControlSamplePoints, group.ChannelNormalizations);
		}

		public static IReadOnlyCollection<ConcentrationThumbnailGroupModel> CreateParallel(ConcentrationGroupModel group, bool isSingleGroup)
		{
			return CreateParallelForGroup(group, isSingleGroup).ToList();
		}

		private static IEnumerable<ConcentrationThumbnailGroupModel> CreateParallelForGroup(ConcentrationGroupModel group, bool isSingleGroup)
		{
			// Solutions come out in the order in which they first appear among the calibration
			// curves.
			foreach (var calibrationCurveBySolution in group.CalibrationCurves.GroupBy(c => c.Solution))
			{
				var solution = calibrationCurveBySolution.Key;
				var calibrationCurves = calibrationCurveBySolution.ToList();
				var numbers = new HashSet<int>(calibrationCurves.Select(c => c.Number));
				// For example, group key "A" with solution "S1" gives "A, S1", while a single
				// group gives just "S1".
				var groupKey = isSingleGroup ? solution : group.GroupKey + ", " + solution;
				var includedAndExcludedSamplePoints = group.IncludedAndExcludedSamplePoints
					.Where(p => UsesCalibrationCurveNumber(p, numbers))
					.ToList();
				var includedAndExcludedControlSamplePoints = group.IncludedAndExcludedControlSamplePoints
					.Where(p => UsesCalibrationCurveNumber(p, numbers))
					.ToList();
				yield return new ConcentrationThumbnailGroupModel(groupKey,
					calibrationCurves, group.CalibrationTrends, group.CalibrationTrendCurves,
					includedAndExcludedSamplePoints, includedAndExcludedControlSamplePoints, group.ChannelNormalizations);
			}
		}

		public static bool IsThumbnailGroupValid(ConcentrationThumbnailGroupModel thumbnailGroup)
		{
			var numbers = new HashSet<int>(thumbnailGroup.CalibrationCurves.Select(c => c.Number));
			// With no sample or control points the result is true.
			return thumbnailGroup.IncludedAndExcludedSamplePoints.Concat(thumbnailGroup.IncludedAndExcludedControlSamplePoints).All(p => UsesCalibrationCurveNumber(p, numbers));
		}

		private static bool UsesCalibrationCurveNumber(PointModel point, ICollection<int> numbers)
		{
			// A point with no calibration curve number never matches, so it is filtered out of
			// parallel thumbnails and makes a thumbnail invalid.
			return point.CalibrationCurveNumber != null && numbers.Contains((int)point.CalibrationCurveNumber);
		}
	}
}
