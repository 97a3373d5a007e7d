/*
 * Splits missing fit parameter names into two lists: those present in the initial values table and
 * those absent from it.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.FitModels
{
    public class MissingParametersEntity
    {
        public List<string> ParametersInInitialValuesTable { get; set; }
        public List<string> ParametersNotInInitialValuesTable { get; set; }
    }
}
