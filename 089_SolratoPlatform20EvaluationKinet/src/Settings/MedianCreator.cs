using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.BelbeZo.Statistics;
using Solrato.Platform20.Common.CurveMath;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Builds a point-wise median curve from the blank curves of a set.
    /// </summary>
    public static class MedianCreator
    {
        public static XyValues CreateMedianXyValues(SubtractionKinCurveSet blankCurveSet)
        {
            if (blankCurveSet == null)
                throw new ArgumentNullException("blankCurveSet");

            //Get the XValues of the first sample curve since most of the times all the sample curves of the group will have same XValues.
            var firstSubtractionKinCurveModel = blankCurveSet.SubtractionCurves.FirstOrDefault();
            // An empty set yields no median.
            if (firstSubtractionKinCurveModel == null)
                return null;

            // The first curve's x values serve as the common grid.
            ReadOnlyCollection<float> xValuesTemplate = firstSubtractionKinCurveModel.CreateXyValuesNoBlankSubtraction().XValues;
            if (xValuesTemplate == null || xValuesTemplate.Count == 0)
                return null;

            return CreateMedianXyValues(blankCurveSet, xValuesTemplate);
        }

        public static XyValues CreateMedianXyValues(SubtractionKinCurveSet blankCurveSet, ReadOnlyCollection<float> xValuesTemplate)
        {
            if (blankCurveSet == null)
                throw new ArgumentNullException("blankCurveSet");
            if (xValuesTemplate == null)
                throw new ArgumentNullException("xValuesTemplate");

            // Pairs of x and y values for multiple curves must have a common
            // x-value range and spacing (x-value array offset to start with 0.0).

            // Because all of the curves in a blank curve set will have the same x-value range
            // and spacing in practice, this code could be optimized to return an actual
            // median curve. But, since the median calculation isn't very slow, simplicity
            // of code was favored over performance.

            List<double[]> yValuesList = GetAdjustedYarraysWithCommonXarray(blankCurveSet.SubtractionCurves, xValuesTemplate);
            // Null rather than an empty curve when there is nothing to take a median of.
            if (yValuesList.Count == 0)
                return null;

            double[] yValues = CreateMedianYarray(yValuesList, xValuesTemplate.Count);
            return new XyValues(xValuesTemplate.ToArray(), yValues);
        }

        private static List<double[]> GetAdjustedYarraysWithCommonXarray(IEnumerable<KinCurveModel> curves, ReadOnlyCollection<float> xValuesTemplate)
        {
            var yValuesList = new List<double[]>();
            if (xValuesTemplate == null || xValuesTemplate.Count == 0)
                return yValuesList;

            foreach (var sampleCurve in curves.ToArray())
            {
                var xyValues = sampleCurve.KinCurveAlignment.CreateAdjustedXyValues();
                // Every curve is aligned and then interpolated onto the template so arrays have
                // equal length.
                yValuesList.Add(xyValues.InterpolateYValues(xValuesTemplate));
            }

            return yValuesList;
        }

        private static double[] CreateMedianYarray(List<double[]> yValuesList, int pointCount)
        {
            var yValues = new double[pointCount];
            var subYValuesList = new List<double>();
            // Any NaN among curves at a point makes the median NaN there; no partial median is
            // taken.
            for (int j = 0; j <= pointCount - 1; j++)
            {
                bool hasBadValues = false;
                for (int i = 0; i <= yValuesList.Count - 1; i++)
                {
                    double y = (yValuesList[i])[j];
                    if (!double.IsNaN(y))
                    {
                        subYValuesList.Add(y);
                    }
                    else
                    {
                        hasBadValues = true;
                        break;
                    }
                }
                if (!hasBadValues && subYValuesList.Count > 0)
                {
                    // Rounded through float precision before storing.
                    yValues[j] = (float)subYValuesList.ToArray().Median();
                }
                else
                {
                    yValues[j] = double.NaN;
                }
                // The buffer is reused across points, so it must be cleared each time.
                subYValuesList.Clear();
            }
            return yValues;
        }
    }
}
