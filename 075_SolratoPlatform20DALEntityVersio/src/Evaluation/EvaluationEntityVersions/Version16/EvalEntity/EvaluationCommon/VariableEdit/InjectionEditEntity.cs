using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Entity containing data about changes in a single curve and list of changed injections.
    /// </summary>
    public class InjectionEditEntity
    {
        /// <summary>
        /// Curve key
        /// </summary>
        public string CurveKey { get; set; }

        /// <summary>
        /// InjectionType info
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }

        /// <summary>
        /// List of injection insertion changes
        /// </summary>
        public List<InjectionDataEditEntity> InjectionDataEditEntities { get; set; }
    }
}
