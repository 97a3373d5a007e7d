/*
 * Returns a sequence of value providers for a parameter name, so one name can yield several
 * providers.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces
{
    internal interface IParameterProvider
    {
        IEnumerable<IParameterValueProvider> GetParameters(string name);
    }
}
