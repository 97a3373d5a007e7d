/*
 * One fitted parameter as a name, its fitted value and its standard error;
 * FitResultsEntity.Parameters maps ParameterKeyEntity keys to these, so the key and Name are
 * stored separately.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Parameters
{
    public class FittedParameterItemEntity
    {
        public string Name { get; set; }

        public double Value { get; set; }

        public double StandardError { get; set; }
    }
}
