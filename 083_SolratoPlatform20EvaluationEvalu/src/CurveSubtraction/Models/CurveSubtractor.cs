/*
 * Builds SubtractionCurveModel results and keeps two caches for them. Subtraction curve sets are
 * keyed by SubtractionCurveSet.Key, so results whose sets have the same key share one set
 * instance. The relationships of each result are kept in a list, so ClearSubtractedCurves can
 * later call ClearSubtractionCurves on each of them. Both caches live until ClearSubtractedCurves
 * empties them.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
	public class CurveSubtractor
	{
		/// <summary>
		/// Created lazily with the first result and set back to null by ClearSubtractedCurves.
		/// </summary>
		private List<SubtractionCurveRelationships> _subtractedCurves;
		/// <summary>
		/// Maps a set key to the first set stored under that key; later sets with the same key are
		/// not stored.
		/// </summary>
		private readonly Dictionary<string, SubtractionCurveSet> _subtractionCurveSets;

		private readonly IReportPointGenerator _reportPointGenerator;
		private readonly IDespiker _despiker;
        private readonly AlignmentsModel _alignmentsModel;
	    private readonly IAlignmentCurveModelFactory _alignmentCurveModelFactory;
	    private readonly CurveNormalizationZeroMode _normalizationZeroMode;
		private readonly ICurveRelationships _curveRelationships;

		public CurveSubtractor(
			IReportPointGenerator reportPointGenerator, 
			IDespiker despiker,
            AlignmentsModel alignmentsModel,
			IAlignmentCurveModelFactory alignmentCurveModelFactory,
			CurveNormalizationZeroMode normalizationZeroMode,
			ICurveRelationships curveRelationships)
		{
			_subtractionCurveSets = new Dictionary<string, SubtractionCurveSet>();

			_reportPointGenerator = reportPointGenerator;
            _despiker = despiker;
            _alignmentsModel = alignmentsModel;
	        _alignmentCurveModelFactory = alignmentCurveModelFactory;
	        _normalizationZeroMode = normalizationZeroMode;
			_curveRelationships = curveRelationships;
		}

		public SubtractionCurveModel CalculateSubtractedCurve(ICurveModel curve, List<ICurveModel> subtractionCurves, RemoveRangesCurveModel removeRangesCurveModel)
		{
			var subtractedCurve = CreateSubtractionCurveModel(curve, subtractionCurves, removeRangesCurveModel);
			AddOrReplaceSubtractedCurve(subtractedCurve.SubtractionCurveRelationships);
			return subtractedCurve;
		}

		private SubtractionCurveModel CreateSubtractionCurveModel(ICurveModel curve, IEnumerable<ICurveModel> subtractionCurves, RemoveRangesCurveModel removeRangesCurveModel)
		{
			var newSubtractionCurveSet = new SubtractionCurveSet(subtractionCurves);
			// Example: if set A is cached under key k and the new set B also has key k, B is
			// dropped and the result is built on A.
			var existingSubtractionCurveSet = GetExistingOrAddSubtractionCurveSet(newSubtractionCurveSet);
			return new SubtractionCurveModel(
				curve, 
				existingSubtractionCurveSet, 
				_reportPointGenerator, 
				_despiker, 
				_alignmentsModel,
				_alignmentCurveModelFactory,
				_normalizationZeroMode,
				_curveRelationships,
				removeRangesCurveModel);
		}

		private SubtractionCurveSet GetExistingOrAddSubtractionCurveSet(SubtractionCurveSet subtractionCurveSet)
		{
			var key = subtractionCurveSet.Key;
			if (!_subtractionCurveSets.ContainsKey(key))
				_subtractionCurveSets.Add(key, subtractionCurveSet);
			return _subtractionCurveSets[key];
		}

		private void AddOrReplaceSubtractedCurve(SubtractionCurveRelationships subtractedCurve)
		{
			if (_subtractedCurves == null)
				_subtractedCurves = new List<SubtractionCurveRelationships>();
			
			// Removing an equal entry first keeps at most one entry per relationships object, as
			// judged by its Equals, and puts the newest one at the end.
			if (_subtractedCurves.Contains(subtractedCurve))
				_subtractedCurves.Remove(subtractedCurve);
			
			_subtractedCurves.Add(subtractedCurve);
		}

		public void ClearSubtractedCurves()
		{
			if (_subtractedCurves != null)
			{
				// Each relationships object clears its subtraction curves before the list is
				// dropped.
				_subtractedCurves.ForEach(c => { c.ClearSubtractionCurves(); });
				_subtractedCurves.Clear();
				_subtractedCurves = null;
			}
			// The set cache is cleared even when no results were ever recorded.
			_subtractionCurveSets.Clear();
		}
	}
}
