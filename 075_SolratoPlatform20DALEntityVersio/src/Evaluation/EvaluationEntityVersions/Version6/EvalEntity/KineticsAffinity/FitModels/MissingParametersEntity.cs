/*
 * Sorts the missing parameter names into two lists: those found in the initial-values table and
 * those not found there.
 */
using System.Collections.Generic;
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.FitModels
{
    public class MissingParametersEntity
    {
        public List<string> ParametersInInitialValuesTable { get; set; }
        public List<string> ParametersNotInInitialValuesTable { get; set; }
    }
}
