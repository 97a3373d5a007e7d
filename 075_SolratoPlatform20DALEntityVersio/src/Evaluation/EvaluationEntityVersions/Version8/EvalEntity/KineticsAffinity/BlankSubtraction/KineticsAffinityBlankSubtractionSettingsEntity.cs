/*
 * Blank subtraction settings for kinetics and affinity: a mode, a flag named IsKeepWithinLigand,
 * and a nested general blank subtraction settings object.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.BlankSubtraction
{
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }
        public bool IsKeepWithinLigand { get; set; }
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
