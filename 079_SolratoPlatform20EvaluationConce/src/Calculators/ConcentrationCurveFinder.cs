/*
 * Passes curve lookups through to the CurveFilterModel given at construction. Concentration code
 * can then read curves by key, and read the filtered curve set, through the interface alone. It
 * holds no state of its own.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class ConcentrationCurveFinder : IConcentrationCurveFinder
    {
        private readonly CurveFilterModel _filterModel;

        public ConcentrationCurveFinder(CurveFilterModel filterModel)
        {
            _filterModel = filterModel;
        }

        public ICurveModel CurveFor(IKey curveKey)
        {
            return _filterModel.CurveFor(curveKey);
        }

        public IEnumerable<ICurveModel> FilteredCurves => _filterModel.FilteredCurves;
    }
}
