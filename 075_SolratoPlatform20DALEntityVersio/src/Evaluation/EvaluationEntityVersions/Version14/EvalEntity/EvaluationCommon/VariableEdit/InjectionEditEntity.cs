/*
 * Groups the edits for one injection of one curve: the curve's string key, the injection's type,
 * index and sub-index, and the list of data edits applied to that injection.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit
{
    public class InjectionEditEntity
    {        
        public string CurveKey { get; set; }
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }        
        public List<InjectionDataEditEntity> InjectionDataEditEntities { get; set; }
    }
}
