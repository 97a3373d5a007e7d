/*
 * Whether a blank definition is searched within a channel or within a cycle.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.BlankSubtraction
{
    using System;

    public enum BlankDefinitionSearchDimensionDal
    {
        WithinChannel,
        WithinCycle,
    }
}
