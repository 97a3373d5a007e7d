/*
 * Adapts an AxisSettingModel to ICurrentAxisValues; the point source and axis source are read from
 * the held setting on every access, so later changes to that setting show through.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling
{
    using Models.PlotCurvePointSource;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

    public class CurrentAxisValues : ICurrentAxisValues
    {
        private AxisSettingModel _axis;

        public CurrentAxisValues(AxisSettingModel axis)
        {
            _axis = axis;
        }

        double ICurrentAxisValues.ValueFor(ICurveModel curve)
        {
            // The source's value is turned into text and parsed back, so a missing source, a null
            // value or text that does not parse all give NaN instead of throwing.
            if (!double.TryParse(_axis.CurrentSource?.ValueFor(curve)?.ToString(), out var value))
            {
                return double.NaN;
            }
            return value;
        }
        ICurvePointSource ICurrentAxisValues.CurvePointSource => _axis.CurrentSource;
        AxisSource ICurrentAxisValues.AxisSource => _axis.AxisSource;
    }
}
