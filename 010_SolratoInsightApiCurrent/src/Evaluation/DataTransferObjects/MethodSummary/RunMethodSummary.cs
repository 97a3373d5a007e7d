/*
 * Top of the method summary tree: a list of AssayStepSummary that the constructor creates empty.
 * Unlike its members, this class has no DataContract attributes.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.MethodSummary
{
    public class RunMethodSummary
    {
        public List<AssayStepSummary> AssayStepSummaries { get; set; }
        public RunMethodSummary()
        {
            AssayStepSummaries = new List<AssayStepSummary>();
        }
    }
}
