/*
 * Names of parameters a fit lacks, split by whether they appear in the initial values table. Both
 * lists are null until assigned.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.FitModels
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Entity Class")]
    public class MissingParametersEntity
    {
        public List<string> ParametersInInitialValuesTable { get; set; }
        public List<string> ParametersNotInInitialValuesTable { get; set; }
    }
}
