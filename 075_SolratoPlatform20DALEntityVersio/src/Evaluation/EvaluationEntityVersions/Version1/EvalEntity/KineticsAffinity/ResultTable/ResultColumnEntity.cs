/*
 * An abstract base with no members that lets result tables, sort entries and color choices refer
 * to any kind of result column.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable
{
    public abstract class ResultColumnEntity
    { 
    }
}
