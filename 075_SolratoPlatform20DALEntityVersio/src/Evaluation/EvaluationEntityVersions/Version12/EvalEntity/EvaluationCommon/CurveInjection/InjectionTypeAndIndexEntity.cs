/*
 * Identifies an injection by its type and zero-based index. Sub-injection keys, injection-variable
 * columns and user-defined-variable columns in this layer all refer to it.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;



namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection
{
    public class InjectionTypeAndIndexEntity
    {
        public InjectionTypeDal InjectionType { get; set; }
        /// <summary>
        /// Starts at 0
        /// </summary>
        public int Index { get; set; }
    }
}
