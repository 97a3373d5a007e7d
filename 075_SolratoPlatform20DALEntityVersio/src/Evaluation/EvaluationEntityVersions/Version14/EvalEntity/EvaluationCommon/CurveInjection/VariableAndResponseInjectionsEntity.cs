/*
 * Serializable pair of InjectionTypeAndIndexEntity references, one for the variable injection and
 * one for the response injection. Each stays null until set.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection
{
    [Serializable()]
    public class VariableAndResponseInjectionsEntity
    {
        public InjectionTypeAndIndexEntity VariableInjection { get; set; }
        public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
    }
}
