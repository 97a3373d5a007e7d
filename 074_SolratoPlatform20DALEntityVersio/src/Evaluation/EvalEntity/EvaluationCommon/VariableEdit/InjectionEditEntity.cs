using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Edited Injection Entity. Handles all edited injection
    /// </summary>
    public class InjectionEditEntity
    {
        /// <summary>
        /// Gets or sets curveKey.
        /// </summary>
        public string CurveKey { get; set; }
        /// <summary>
        /// Gets or sets injectionTypeAndIndexAndSubIndexAndSubIndexEntity.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }
        /// <summary>
        /// Gets or sets injectionDataEditEntities.
        /// </summary>
        public List<InjectionDataEditEntity> InjectionDataEditEntities { get; set; }
    }
}
