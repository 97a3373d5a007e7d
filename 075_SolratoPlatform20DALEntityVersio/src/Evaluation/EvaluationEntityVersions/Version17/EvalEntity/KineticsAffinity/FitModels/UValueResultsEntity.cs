/*
 * U-value of a fit with its status and direction; the value itself is nullable, so it can be
 * absent.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels
{
    public class UValueResultsEntity
    {
        public UValueStatusDal Status { get; set; }

        public UValueDirectionDal Direction { get; set; }

        public double? UValue { get; set; }
    }
}
