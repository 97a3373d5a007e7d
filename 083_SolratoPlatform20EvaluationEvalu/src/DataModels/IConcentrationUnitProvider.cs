/*
 * Gives the concentration unit type for a run, given by its Guid, and an injection type.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IConcentrationUnitProvider
    {
        ConcentrationUnitDataModelType GetConcentrationUnit(Guid runId, InjectionDataModelType injectionType);
    }
}
