/*
 * Result of a U-value check, holding status, direction and the nullable value itself.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels
{
    public class UValueResultsEntity
    {
        public UValueStatusDal Status { get; set; }

        public UValueDirectionDal Direction { get; set; }

        public double? UValue { get; set; }
    }
}
