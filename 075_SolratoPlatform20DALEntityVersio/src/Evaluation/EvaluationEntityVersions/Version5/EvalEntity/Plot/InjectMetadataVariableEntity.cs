/*
 * Plot variable backed by injection metadata, identified by injection type and index plus a string
 * variable type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot {
    public class InjectMetadataVariableEntity : VariableEntity {
        #region Properties

        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string InjectVariableType { get; set; }

        #endregion
    }
}
