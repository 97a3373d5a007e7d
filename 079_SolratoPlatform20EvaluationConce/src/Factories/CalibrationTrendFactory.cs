/*
 * Turns calibration points into calibration trends, one per distinct expected concentration, from
 * the highest concentration to the lowest. Inside each trend the points are sorted by cumulative
 * cycle number, and each point adds itself to the trend entity's curve keys. Create runs the lazy
 * iterator once, so the numbering is fixed.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories
{
	public static class CalibrationTrendFactory
	{
		public static IReadOnlyCollection<CalibrationTrendModel> Create(IEnumerable<PointModel> calibrationPoints)
		{
			return Iterator(calibrationPoints).ToList();
		}

		private static IEnumerable<CalibrationTrendModel> Iterator(IEnumerable<PointModel> calibrationPoints)
		{
			// Trend numbers start at 1 and go up only after a yield, so the highest concentration
			// gets 1, the next gets 2, and so on.
			var number = 1;
			foreach (var group in calibrationPoints
						 .GroupBy(p => p.ExpectedConcentration)
						 .OrderByDescending(g => g.Key))
			{
				var points = group
					.OrderBy(p => p.CumulativeCycleNumber)
					.ToList();
				var entity = CalibrationTrendModel.CreateDefaultEntity(number);

				foreach (var point in points)
				{
					point.AddTo(entity.CurveKeys);
				}
				
				yield return new CalibrationTrendModel(entity, points);
				number++;
			}
		}
	}
}
