/*
 * Groups the value edits for one injection of one curve, found by curve key and injection type,
 * index and sub-index. The edit list is null until assigned, because there is no constructor.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit
{
    public class InjectionEditEntity
    {
        public string CurveKey { get; set; }
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }
        public List<InjectionDataEditEntity> InjectionDataEditEntities{ get; set; }     
    }
}
