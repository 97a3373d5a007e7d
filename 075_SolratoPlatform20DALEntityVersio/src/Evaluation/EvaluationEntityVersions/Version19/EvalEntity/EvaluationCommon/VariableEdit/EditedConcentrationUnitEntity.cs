/*
 * Records an edited concentration unit for one injection type in the run with the given Guid, and
 * VariableEditEntity keeps a list of these.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EditedConcentrationUnitEntity
    {
        public Guid RunId { get; set; }

        public InjectionTypeDal InjectionType { get; set; }

        public ConcentrationUnitTypeDal UnitType { get; set; }
    }
}
