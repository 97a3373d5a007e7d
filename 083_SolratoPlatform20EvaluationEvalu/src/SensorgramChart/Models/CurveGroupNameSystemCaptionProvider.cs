/*
 * Builds caption providers whose text names the curve group of a set of curves. Each provider
 * holds a lambda, so the caption is worked out from the curves and groups current when it is asked
 * for, not when the provider is made.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models
{
	public static class CurveGroupNameSystemCaptionProvider
	{
		/// <summary>
		/// Reads sampleCurves.Values inside the lambda, so curves added to or removed from the
		/// selection later are reflected.
		/// </summary>
		public static SystemCaptionProvider SystemCaptionProvider( SelectableCurves sampleCurves, GroupingModel groupingModel )
		{
			return new SystemCaptionProvider( () => SystemCaption(sampleCurves.Values, groupingModel) );
		}
		
		public static SystemCaptionProvider SystemCaptionProvider(IEnumerable<CurveLogic.ICurveModel> curveModels, GroupingModel groupingModel )
		{
			return new SystemCaptionProvider( () => SystemCaption( curveModels, groupingModel ) );
		}

		/// <summary>
		/// Keeps the distinct long keys of groups that share at least one curve with the input. For
		/// example, two curves both in group A give "A"; curves in groups A and B give "Multiple
		/// selection"; no match gives an empty caption.
		/// </summary>
		private static string SystemCaption(IEnumerable<CurveLogic.ICurveModel> curveModels, GroupingModel groupingModel)  
		{  
			var showingCaptionPartsForSelectedCurves = groupingModel.CurveGroups
				.Where(g => g.Curves.Intersect(curveModels).Any())  
				.Select(g => g.LongGroupKey)  
				.Distinct().ToList();  
  
			switch(showingCaptionPartsForSelectedCurves.Count) {  
				case 0: return string.Empty;  
				case 1: return showingCaptionPartsForSelectedCurves[0];  
				default: return "Multiple selection";  
			}  
		}
	}
}
