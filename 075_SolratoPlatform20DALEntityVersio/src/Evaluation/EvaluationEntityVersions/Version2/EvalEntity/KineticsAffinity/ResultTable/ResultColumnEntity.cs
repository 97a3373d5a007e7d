/*
 * An empty abstract base type for the entries of a result table's column list; the classes that
 * hold such entries declare the concrete column kinds as known types.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable
{
    public abstract class ResultColumnEntity
    {
    }
}
