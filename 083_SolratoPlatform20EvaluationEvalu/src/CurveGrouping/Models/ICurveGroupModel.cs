/*
 * Describes a curve group keyed by a string. It exposes its curves and a separate full set of
 * curves, a curve to compare against, a check on whether given curves differ, and a selection
 * flag.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
    public interface ICurveGroupModel
    {
        String GroupKey { get; }
        IEnumerable<ICurveModel> Curves { get; }
        IEnumerable<ICurveModel> AllCurves { get; }
        ICurveModel CurveToCompare { get; }
        bool AnyCurvesDiffer(IEnumerable<ICurveModel> curves);
        Boolean IsSelected { set; get; }
    }
}
