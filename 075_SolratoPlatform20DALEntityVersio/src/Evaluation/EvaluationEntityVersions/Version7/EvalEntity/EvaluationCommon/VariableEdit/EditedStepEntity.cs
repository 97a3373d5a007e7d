/*
 * Records one step edit for a run as the original StepEntity and its new value. Both properties
 * hold whatever references are assigned; nothing here copies or compares them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.VariableEdit;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.VariableEdit
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon;

    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Entity Class")]
    public class EditedStepEntity
    {
        public Guid RunId { get; set; }

        public StepEntity Original { get; set; }

        public StepEntity NewValue { get; set; }
    }
}
