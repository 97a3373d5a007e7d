/*
 * Groups the variable edits made to one injection or sub-injection of one curve; the curve is
 * named by a string key.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit
{
    public class InjectionEditEntity
    {
        public string CurveKey { get; set; }

        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }

        /// <summary>
        /// Not created here, so it is null until assigned.
        /// </summary>
        public List<InjectionDataEditEntity> InjectionDataEditEntities { get; set; }
    }
}
