/*
 * Blank subtraction settings for a kinetics/affinity series: a mode value, a flag named
 * IsKeepWithinLigand, and the general BlankSubtractionSettingsEntity that SeriesEntity holds per
 * series.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.BlankSubtraction
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Entity Class")]
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }

        public bool IsKeepWithinLigand { get; set; }

        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
