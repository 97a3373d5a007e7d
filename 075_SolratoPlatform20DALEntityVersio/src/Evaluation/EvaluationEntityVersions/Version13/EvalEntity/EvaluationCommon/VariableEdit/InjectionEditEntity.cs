/*
 * Edits for one injection on one curve: the curve key, the injection's type, index and sub-index,
 * and the list of value edits made to it.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit
{
    public class InjectionEditEntity
    {
        public string CurveKey { get; set; }
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }
        public List<InjectionDataEditEntity> InjectionDataEditEntities { get; set; }
    }
}
