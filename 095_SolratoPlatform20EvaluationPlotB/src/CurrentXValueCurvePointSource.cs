/*
 * Presents an ICurrentXValues model as a numeric, unrounded curve point source: the value for a
 * curve is whatever the model reports as that curve's current X value. Equality and the hash code
 * follow the identity of the wrapped model, so two sources over the same model object compare
 * equal.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class CurrentXValueCurvePointSource : ICurvePointSource
    {
        private readonly ICurrentXValues _model;

        public bool IsNumeric => true;

        public ValueFormatType ValueFormatType => ValueFormatType.NoRounding;

        public CurrentXValueCurvePointSource(ICurrentXValues model)
        {
            _model = model;
        }

        public object ValueFor(ICurveModel curve)
        {
            return _model.CurrentXValueFor(curve);
        }

        protected bool Equals(CurrentXValueCurvePointSource other)
        {
            // Compares references, so two distinct models with equal contents still give unequal
            // sources.
            return ReferenceEquals(_model, other._model);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a subclass instance never equals an
            // instance of this class.
            if (obj.GetType() != GetType()) return false;
            return Equals((CurrentXValueCurvePointSource) obj);
        }

        public override int GetHashCode()
        {
            return _model.GetHashCode();
        }
    }
}
