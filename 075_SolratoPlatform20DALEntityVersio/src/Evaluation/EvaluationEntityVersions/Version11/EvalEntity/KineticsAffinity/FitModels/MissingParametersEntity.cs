/*
 * Names of missing parameters, split by whether each appears in the initial values table.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels
{
    public class MissingParametersEntity
    {
        public List<string> ParametersInInitialValuesTable { get; set; }
        public List<string> ParametersNotInInitialValuesTable { get; set; }
    }
}
