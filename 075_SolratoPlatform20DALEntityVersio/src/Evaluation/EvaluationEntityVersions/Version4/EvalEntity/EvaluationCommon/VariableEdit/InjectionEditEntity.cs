/*
 * Edits for one injection of one curve: the curve key, the injection with its sub-index, and a
 * list of data edit entries that is null until assigned.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.VariableEdit
{
    public class InjectionEditEntity
    {
        public string CurveKey { get; set; }
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }
        public List<InjectionDataEditEntity> InjectionDataEditEntities { get; set; }
    }
}
