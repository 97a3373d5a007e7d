/*
 * Gives the display name of the concentration unit for a run's injections of a given type.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IConcentrationUnitDisplayNameProvider
    {
        string GetConcentrationUnitDisplayName(Guid runId, InjectionDataModelType injectionType);
    }
}
