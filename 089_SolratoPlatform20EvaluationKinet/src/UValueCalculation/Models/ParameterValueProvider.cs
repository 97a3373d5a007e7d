/*
 * Exposes a fitted parameter's Value through IParameterValueProvider. Reads and writes both go to
 * the wrapped FittedParameterItem, so setting Value changes that item.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models
{
    class ParameterValueProvider : IParameterValueProvider
    {
        private readonly FittedParameterItem _parameter;

        public double Value
        {
            get { return _parameter.Value; }
            set { _parameter.Value = value; }
        }

        public ParameterValueProvider(FittedParameterItem parameter)
        {
            _parameter = parameter;
        }
    }
}
