/*
 * Holds three flags for sample chart ranges: matching by cycle, matching by channel, and removing
 * a range around the injection. The attribute only suppresses a code analysis naming warning.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings
{
    [SuppressMessage ( "Microsoft.StyleCop.CSharp.MaintainabilityRules", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Entity",
        Justification = "This is the agreed naming convention for DTO data entities." )]
    public class SampleChartRangesEntity
    {
        public bool MatchCycle { get; set; }

        public bool MatchChannel { get; set; }

        public bool RemoveRangeAroundInject { get; set; }
    }
}
