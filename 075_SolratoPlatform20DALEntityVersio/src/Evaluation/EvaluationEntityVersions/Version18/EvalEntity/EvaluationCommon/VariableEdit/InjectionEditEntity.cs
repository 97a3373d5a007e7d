/*
 * Groups the value edits made to one injection of the curve named by CurveKey, with the injection
 * given by type, index and sub-index. The edit list is null until assigned.
 */
using System.Collections.Generic;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.VariableEdit;

public class InjectionEditEntity
{
    public string CurveKey { get; set; }
    public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }
    public List<InjectionDataEditEntity> InjectionDataEditEntities { get; set; }
}
