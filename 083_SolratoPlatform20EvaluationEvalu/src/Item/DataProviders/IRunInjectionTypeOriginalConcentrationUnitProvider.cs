/*
 * Supplies entries of run, injection type and original concentration unit as an enumerable
 * sequence.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
    public interface IRunInjectionTypeOriginalConcentrationUnitProvider
    {
        IEnumerable<RunInjectionTypeConcentrationUnit> RunInjectionTypeOriginalConcentrationUnits { get; }
    }
}
