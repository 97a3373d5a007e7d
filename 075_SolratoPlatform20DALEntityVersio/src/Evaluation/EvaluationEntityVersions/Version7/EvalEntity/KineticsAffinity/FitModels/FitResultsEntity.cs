/*
 * Result of one fit: a validity flag, a message value, the missing-parameter lists, the Chi2 value
 * and the fitted parameters. FittedParameters has no initializer, so it is null until assigned.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.FitModels
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Entity Class")]
    public class FitResultsEntity
    {
        public bool IsValid { get; set; }

        public FitModelMessageDal Message { get; set; }

        public MissingParametersEntity MissingParameters { get; set; }

        public double Chi2 { get; set; }

        public List<ParameterEntity> FittedParameters { get; set; }
    }
}
