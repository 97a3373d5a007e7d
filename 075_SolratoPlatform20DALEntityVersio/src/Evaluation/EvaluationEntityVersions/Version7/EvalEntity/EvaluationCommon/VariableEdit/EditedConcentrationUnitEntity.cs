/*
 * Pairs a run, identified by its Guid, with a concentration unit type chosen for it; it is a plain
 * class with no serialization attributes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.VariableEdit
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Entity Class")]
    public class EditedConcentrationUnitEntity
    {
        public Guid RunId { get; set; }

        public ConcentrationUnitTypeDal UnitType { get; set; }
    }
}
