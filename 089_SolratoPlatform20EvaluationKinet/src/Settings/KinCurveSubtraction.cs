/*
 * Subtracts the median of a set of blank curves from one curve's xy data and keeps the curve's
 * record of the blank curves it uses in step. SubtractBlankCurves builds the median on the curve's
 * own x values through MedianCreator and subtracts it point by point. It then drops NaN points at
 * both ends and passes the result through the despiker. Both it and UpdateCurveRelationships
 * rewrite the shared SubtractionCurveRelationships object and clear it when no blank set is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class KinCurveSubtraction
    {
        private readonly IDespiker _despiker;

        /// <summary>
        /// curveModel must be a CurveModel instance, since the cast is what reaches its
        /// CurveRelationships; any other ICurveModel throws InvalidCastException here.
        /// </summary>
        internal KinCurveSubtraction(ICurveModel curveModel, IDespiker despiker)
        {
            _despiker = despiker;
            CurveModel curve = (CurveModel)curveModel; //cast back
            SubtractionCurveRelationships = new SubtractionCurveRelationships(curveModel.CurveKey, curve.CurveRelationships);
        }

        /// <summary>
        /// Stores blank curve relationship data.
        /// </summary>
        public SubtractionCurveRelationships SubtractionCurveRelationships { get; set; }

        /// <summary>
        /// Gets a SubtractionCurveSet for a KinCurve based on data in the SubtractionCurveRelationships class.
        /// </summary>
        public SubtractionKinCurveSet SubtractionCurveSet
        {
            // Works only when the set stored in the relationships is a SubtractionKinCurveSet; a
            // null set passes through as null.
            get { return (SubtractionKinCurveSet)SubtractionCurveRelationships.SubtractionCurveSet; }
        }

        public XyValues SubtractBlankCurves(SubtractionKinCurveSet blankCurveSet, XyValues xyValues, InjectionsModel injectionsModel, float xAdjustment)
        {
            if (xyValues == null)
                throw new ArgumentNullException("xyValues");

            // With no blank set, the relationships are cleared and the same input object is
            // returned without despiking.
            if (blankCurveSet == null)
            {
                SubtractionCurveRelationships.ClearSubtractionCurves();
                return xyValues;
            }

            // The median is sampled on the input's own x values, so index i lines up in
            // PerformBlankSubtraction; when the set has no curves the median is null and 0 is
            // subtracted.
            XyValues medianXyValues = MedianCreator.CreateMedianXyValues(blankCurveSet,
                xyValues.XValues);
            SubtractionCurveRelationships.SetSubtractionCurves(blankCurveSet);

            //Subtract
            var subtractedXyValues = PerformBlankSubtraction(xyValues, medianXyValues);

            //Despike if needed
            var xyPair = _despiker.ReduceInjectionSpikes(
                new XyPair(subtractedXyValues.XValues.ToArray(),
                    subtractedXyValues.YValues.ToArray()), injectionsModel, xAdjustment);
            // Only the y values come from the despiker; the x values of the subtraction result are
            // kept.
            subtractedXyValues = new XyValues(subtractedXyValues.XValues.ToArray(), xyPair.YValues());

            return subtractedXyValues;
        }

        public void UpdateCurveRelationships(SubtractionCurveSet blankCurveSet)
        {
            SubtractionCurveRelationships.ClearSubtractionCurves();
            if (blankCurveSet == null)
                return;

            SubtractionCurveRelationships.SetSubtractionCurves(blankCurveSet);
        }

        /// <summary>
        /// Points before the first valid pair are dropped. After that, a point with NaN in either
        /// curve keeps its x with a NaN y, and NaN points at the end are removed. Example: y [NaN,
        /// 4, NaN, 6, NaN] with blank [1, 1, 1, 1, 1] keeps x from index 1 on and gives y [3, NaN,
        /// 5].
        /// </summary>
        private static XyValues PerformBlankSubtraction(
            XyValues xAdjustedXyValues, XyValues medianXyValues)
        {
            //Create enough space for all xy values
            var xValuesList = new List<float>();
            var yValuesList = new List<double>();

            for (int i = 0; i <= xAdjustedXyValues.Length - 1; i++)
            {
                float x = xAdjustedXyValues.XValues[i];
                double y = xAdjustedXyValues.YValues[i];
                double yBlank = medianXyValues != null ? medianXyValues.YValues[i] : 0.0;

                if (!double.IsNaN(y) && !double.IsNaN(yBlank))
                {
                    xValuesList.Add(x);
                    yValuesList.Add(y - yBlank);
                }
                else if (xValuesList.Count > 0) //Add a single NaN
                {
                    xValuesList.Add(x);
                    yValuesList.Add(double.NaN);
                }
            }

            //Remove any trailing NaN
            RemoveTrailingBadPoints(xValuesList, yValuesList);
            return new XyValues(xValuesList.ToArray(), yValuesList.ToArray());
        }

        private static void RemoveTrailingBadPoints(List<float> xValuesList, List<double> yValuesList)
        {
            int originalValuesCount = xValuesList.Count;
            // FindLastIndex gives -1 when every y is NaN, so the index becomes 0 and every point
            // is removed; an empty list removes nothing.
            int indexLastNotNan = 1 + yValuesList.FindLastIndex(y => !double.IsNaN(y));
            int removeCount = originalValuesCount - indexLastNotNan;
            xValuesList.RemoveRange(indexLastNotNan, removeCount);
            yValuesList.RemoveRange(indexLastNotNan, removeCount);
        }
    }
}
