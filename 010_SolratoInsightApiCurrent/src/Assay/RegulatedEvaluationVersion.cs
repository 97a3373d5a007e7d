/*
 * Version number plus a status kept as text rather than as the RegulatedEvaluationStatus enum.
 */
using System;

namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class RegulatedEvaluationVersion
    {
        public int Version { get; set; }
        public string RegulatedEvaluationStatusAsString { get; set; }
    }
}
