/*
 * Top-level property bundle that combines EvaluationInfo, a list of RunInfo and the regulated
 * properties. There is no constructor, so RunInfos stays null until assigned, unlike the lists
 * that RunData and Run create.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties;
// ReSharper disable CheckNamespace

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties
{
    public class EvaluationProperties
    {
        public EvaluationInfo EvaluationInfo { get; set; }
        public List<RunInfo> RunInfos { get; set; }
        public RegulatedEvaluationProperties RegulatedEvaluationProperties { get; set; }
    }
}
