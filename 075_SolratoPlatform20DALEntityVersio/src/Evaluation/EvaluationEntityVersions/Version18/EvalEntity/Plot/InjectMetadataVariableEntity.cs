using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    /// <summary>
    /// Version changed.
    /// </summary>
    public class InjectMetadataVariableEntity : VariableEntity
    {
        /// <summary>
        /// Selected source of the x value.
        /// </summary>
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }

        /// <summary>
        /// Inject Variable Type.
        /// </summary>
        public string InjectVariableType { get; set; }
    }
}
