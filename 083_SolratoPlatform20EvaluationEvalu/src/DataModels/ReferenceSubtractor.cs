/*
 * Builds reference-subtracted curves from editable curves. Curves are grouped by run, cycle and
 * flow channel, and each active curve is paired with the nearest lower reference flow cell in its
 * group. The reference Y is interpolated at the active curve's time-corrected X values and
 * subtracted, and the result is despiked. The injection lists are merged, and a relationship
 * naming both source curves is recorded in the shared curve relationships.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
	internal class ReferenceSubtractor
	{
		/// <summary>
		/// GenerateRefsubs adds entries to this shared registry as a side effect.
		/// </summary>
		private readonly ICurveRelationships _curveRelationships;
		private readonly IDespiker _despiker;

		public ReferenceSubtractor(ICurveRelationships curveRelationships, IDespiker despiker)
		{
			_curveRelationships = curveRelationships;
			_despiker = despiker;
		}

		/// <summary>
		/// Active curves with no lower reference cell, or with no overlapping time range, produce
		/// no result and no relationship.
		/// </summary>
		public IEnumerable<ICurveDataModel> GenerateRefsubs(List<EditableCurveDataModel> curves)
		{
			var refsubs = new List<ICurveDataModel>();
			// The tuple key uses value equality, so curves match only when run, cycle and channel
			// all match.
			var cyclesRelatedByRunIdAndChannel = curves.GroupBy(c => (c.CurveOrigin.RunId, c.CurveOrigin.CycleNumber, c.CurveOrigin.FlowChannel));
			foreach (var cycle in cyclesRelatedByRunIdAndChannel)
			{
				var activeCurves = cycle.Where(c => c.CurveOrigin.SensorgramType == SensorgramType.Act).ToList();
				// Sorting descending lets FirstOrDefault pick the highest reference cell below the
				// active one; with references on cells 1 and 3, active cell 4 takes 3, cell 2
				// takes 1, and cell 1 gets none.
				var refCurves = cycle.Where(c => c.CurveOrigin.SensorgramType == SensorgramType.Ref).OrderByDescending(c => c.CurveOrigin.FlowCell).ToList();

				foreach(var activeCurve in activeCurves)
				{
					var refCurve = refCurves.FirstOrDefault(c => c.CurveOrigin.FlowCell < activeCurve.CurveOrigin.FlowCell);

					if (refCurve == null)
					{
						continue;
					}

					var refsub = CreateReferenceSubtractedCurveDataModel(activeCurve, refCurve);

					if (refsub == null)
					{
						continue;
					}

					refsubs.Add(refsub);

					// The new curve's key is the child, with the reference curve added as parent
					// before the active curve.
					var relationship = new CurveRelationshipModel(refsub.CurveKey);
					relationship.AddParentCurve(refCurve.CurveKey);
					relationship.AddParentCurve(activeCurve.CurveKey);
					_curveRelationships.AddRelationship(relationship);
				}
			}

			return refsubs;
		}

		private ICurveDataModel CreateReferenceSubtractedCurveDataModel(EditableCurveDataModel activeCurve, EditableCurveDataModel referenceCurve)
		{
			// Note that because this data model doesn't actually exist in the data source its caching key is some crap meaningful only in the context of the EvaluationManagement.DataModels
			var curveKey = new StringKey(string.Format(NumberFormatInfo.InvariantInfo, "{0}, Cy {1}, Ch {2}, Fc {3}-{4}",
												activeCurve.CurveOrigin.RunId, activeCurve.CurveOrigin.CycleNumber, activeCurve.CurveOrigin.FlowChannel,
												activeCurve.CurveOrigin.FlowCell.ToFlowCellNumber(), referenceCurve.CurveOrigin.FlowCell.ToFlowCellNumber()));

			// Null here means no active point fell inside the reference range.
			var subtraction = ReferenceSubtractionWithTimeCorrection(activeCurve, referenceCurve);
			if (subtraction == null)
				return null;

			// Despiking runs on the subtracted data, using only the active curve's injections.
			subtraction = _despiker.ReduceInjectionSpikes(subtraction, activeCurve.InjectionModels);

			var injectionModels = CreateInjectionModels(activeCurve.InjectionModels, referenceCurve.InjectionModels);
			var refsubFlowCell = activeCurve.CurveOrigin.FlowCell.ConvertToSubtracted(referenceCurve.CurveOrigin.FlowCell);

			// X values are the active curve's uncorrected times for the points that were kept.
			return new ReferenceSubtractedCurveDataModel(activeCurve, curveKey, refsubFlowCell, subtraction.XValues(), subtraction.YValues(), injectionModels);
		}


		/// <summary>
		/// Reference injections whose type and index already appear on the active curve are
		/// dropped. If nothing remains, the active list is returned unchanged; otherwise the lists
		/// are joined and lazily ordered by StartTime.
		/// </summary>
		private static IEnumerable<IInjectionModel> CreateInjectionModels(IReadOnlyCollection<IInjectionModel> activeInjections, IEnumerable<IInjectionModel> referenceInjections)
		{
			var injectionsOnReferenceButNotActiveCurve = referenceInjections.Except(activeInjections, InjectionComparer.Instance).ToList();
			if (!injectionsOnReferenceButNotActiveCurve.Any())
			{
				return activeInjections;
			}

			return activeInjections.Concat(injectionsOnReferenceButNotActiveCurve).OrderBy(i => i.StartTime);
		}

		/// <summary>
		/// Treats injections as equal when their InjectionTypeAndIndexModel values are equal, so
		/// the result depends on that type's Equals and GetHashCode.
		/// </summary>
		private class InjectionComparer : IEqualityComparer<IInjectionModel>
		{
			internal static readonly InjectionComparer Instance = new InjectionComparer();

			private InjectionComparer()
			{
			}

			/// <summary>
			/// The static object.Equals treats two nulls as equal and one null as unequal.
			/// </summary>
			public bool Equals(IInjectionModel x, IInjectionModel y) => Equals(x?.InjectionTypeAndIndexModel, y?.InjectionTypeAndIndexModel);

			public int GetHashCode(IInjectionModel obj) => obj.InjectionTypeAndIndexModel.GetHashCode();
		}

		/// <summary>
		/// Corrections are applied to both curves' X values before matching, but the original
		/// active X values are passed on for the output.
		/// </summary>
		private static XyPair ReferenceSubtractionWithTimeCorrection(EditableCurveDataModel activeCurve, EditableCurveDataModel referenceCurve)
		{
			var activeValues = activeCurve.XyValues;
			var refValues = referenceCurve.XyValues;

			var activeCorrectionList = new List<TimeCorrectionDataModel>(activeCurve.TimeCorrections);
			var referenceCorrectionList = new List<TimeCorrectionDataModel>(referenceCurve.TimeCorrections);

			var adjustedRefXValues = GetAdjustedXValues(refValues.XValues.ToArray(), referenceCorrectionList);
			var adjustedActiveXValues = GetAdjustedXValues(activeValues.XValues.ToArray(), activeCorrectionList);

			return RefSubtract(activeValues.YValues.ToArray(),
				adjustedActiveXValues,
				refValues.YValues.ToArray(),
				adjustedRefXValues,
				activeValues.XValues.ToArray());
		}

		/// <summary>
		/// Interpolates linearly inside the reference interval that contains each corrected active
		/// X. With reference X 0, 1, 2 and Y 10, 20, 30, active X 1.5 gives refY 20 + 10 × 0.5 / 1
		/// = 25, so an active Y of 40 becomes 15. Active points outside the reference range are
		/// skipped.
		/// </summary>
		private static XyPair RefSubtract(double[] activeYValues,
			float[] adjustedActiveXValues,
			double[] referenceYValues,
			float[] adjustedReferenceXValues,
			float[] activeXValues)
		{
			var resultXValues = new Collection<float>();
			var resultYValues = new Collection<double>();

			var iStart = 0;
			for (var iActive = 0; iActive < adjustedActiveXValues.Length; iActive++)
			{
				var iRef = FindRefIndexForActiveX(adjustedActiveXValues[iActive], adjustedReferenceXValues, iStart);
				// Resuming at the last hit keeps the search short for ascending data; a miss
				// stores -1, which the search then resets to 0.
				iStart = iRef;
				if (iRef <= -1)
				{
					continue;
				}
				
				// Do interpolation of ref curve.
				var refY = referenceYValues[iRef]
						+ (referenceYValues[iRef + 1] - referenceYValues[iRef])
						* (adjustedActiveXValues[iActive] - adjustedReferenceXValues[iRef])
						/ (adjustedReferenceXValues[iRef + 1] - adjustedReferenceXValues[iRef]);

				resultXValues.Add(activeXValues[iActive]);
				resultYValues.Add(activeYValues[iActive] - refY);
			}

			if (resultXValues.Count == 0 || resultYValues.Count == 0)
			{
				return null;
			}

			var result = new XyPair(resultXValues.ToArray(), resultYValues.ToArray());

			return result;
		}

		/// <summary>
		/// Searches forward from iStart, then wraps from 0. Intervals are half-open, so an X equal
		/// to the last reference X never matches. It returns -1 when no interval contains the
		/// value, including when there are fewer than two reference points.
		/// </summary>
		private static int FindRefIndexForActiveX(float activeXValue, float[] referenceXValues, int iStart)
		{
			if (iStart < 0)
				iStart = 0;

			for (var r = iStart; r < referenceXValues.Length - 1; r++)
			{
				if (referenceXValues[r] <= activeXValue && activeXValue < referenceXValues[r + 1])
				{
					return r;
				}
			}

			for (var r = 0; r < iStart; r++)
			{
				if (referenceXValues[r] <= activeXValue && activeXValue < referenceXValues[r + 1])
				{
					return r;
				}
			}

			return -1;
		}

		/// <summary>
		/// With no corrections, the input array itself is returned rather than a copy.
		/// </summary>
		private static float[] GetAdjustedXValues(float[] xValues, List<TimeCorrectionDataModel> corrections)
		{
			var adjustedXValues = new Collection<float>();
			if (corrections == null || corrections.Count == 0)
				return xValues;

			// At each x calculate and substract correction. Correction depens on corrections and x.
			foreach (var xValue in xValues)
			{
				var correction = (float)GetCorrectionForXValue(xValue, corrections);
				adjustedXValues.Add(xValue - correction);
			}
			return adjustedXValues.ToArray();
		}

		/// <summary>
		/// Treats the corrections as a step function ordered by FromTime. With corrections (0, 0.5)
		/// and (100, 1.2), x = 50 gives 0.5 and x = 150 gives 1.2. An x before the first FromTime
		/// falls through the loop and also gets the last correction, 1.2.
		/// </summary>
		private static decimal GetCorrectionForXValue(float xVal, List<TimeCorrectionDataModel> corrections)
		{
			var noOfCorrections = corrections.Count;

			if (noOfCorrections == 0)
				return decimal.Zero;

			if (noOfCorrections == 1)
				return corrections[0].Correction;

			var c = 0;
			while (c < noOfCorrections - 1)
			{
				if (corrections[c].FromTime <= xVal && xVal < corrections[c + 1].FromTime)
					return corrections[c].Correction;
				c++;
			}
			return corrections[c].Correction;
		}
	}
}
