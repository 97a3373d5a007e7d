/*
 * Stores parameter names from a fit, split by whether each name appears in the initial values
 * table.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels
{
    public class MissingParametersEntity
    {
        public List<string> ParametersInInitialValuesTable { get; set; }
        public List<string> ParametersNotInInitialValuesTable { get; set; }
    }
}
