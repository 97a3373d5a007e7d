/*
 * Serializable pair of an injection type and an int index. CurveFilterSectionEntity treats a
 * non-null instance as marking an injection section.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection
{
    [Serializable()]
    public class InjectionTypeAndIndexEntity
    {
        public InjectionTypeDal InjectionType { get; set; }
        public int Index { get; set; }
    }
}
