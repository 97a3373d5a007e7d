/*
 * Specialises the base blank-curve set for kinetics curves: the hiding properties return the base
 * collections cast to KinCurveModel, and CreateMedianCurveXyData feeds the set to MedianCreator.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class SubtractionKinCurveSet : SubtractionCurveSet
    {
        public new IEnumerable<KinCurveModel> SubtractionCurves
        {
            get
            {
                // Cast is lazy, so an element that is not a KinCurveModel throws only when
                // enumeration reaches it.
                return base.SubtractionCurves.Cast<KinCurveModel>();
            }
        }

        public new IEnumerable<KinCurveModel> SubtractionCurvesWithExcluded
        {
            get
            {
                return base.SubtractionCurvesWithExcluded.Cast<KinCurveModel>();
            }
        }

        public SubtractionKinCurveSet(IEnumerable<KinCurveModel> subtractionKinCurves)
            : base(subtractionKinCurves)
        {
        }

        public XyValues CreateMedianCurveXyData()
        {
            // Sets with fewer than two curves give null without calling MedianCreator; otherwise
            // the median uses the first curve's x values.
            var result = SubtractionCurves.Count() < 2 ?
                null : MedianCreator.CreateMedianXyValues(this);
            return result;
        }
    }
}
