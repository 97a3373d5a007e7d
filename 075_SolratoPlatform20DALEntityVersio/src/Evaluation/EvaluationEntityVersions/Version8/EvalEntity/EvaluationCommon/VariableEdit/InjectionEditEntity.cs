/*
 * Groups the value edits made to one injection of one curve: the curve key string, the injection
 * identifier and the list of edits, which has no initializer and is null until assigned.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.VariableEdit
{
    public class InjectionEditEntity
    {
        public string CurveKey { get; set; }
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }
        public List<InjectionDataEditEntity> InjectionDataEditEntities { get; set; }
    }
}
