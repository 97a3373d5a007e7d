using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Variable edit
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class InjectionEditEntity
    {
        /// <summary>
        /// Curve Key
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string CurveKey { get; set; }

        /// <remarks>Added in version 12.0</remarks>
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }

        /// <summary>
        /// Collection of edited injection data for the curve
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<InjectionDataEditEntity> InjectionDataEditEntities { get; set; }
    }
}
