/*
 * Extends VariableEntity with the injection type and index it refers to, and with a variable type
 * kept as a plain string rather than an enum.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot
{
    public class InjectMetadataVariableEntity : VariableEntity
    {
        #region Properties

        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }

        public string InjectVariableType { get; set; }

        #endregion
    }
}
