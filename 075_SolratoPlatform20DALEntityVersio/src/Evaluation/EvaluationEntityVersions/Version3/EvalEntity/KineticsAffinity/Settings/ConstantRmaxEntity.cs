/*
 * For one fitting model identifier, stores a constant Rmax both in response units and in daltons.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
{
    public class ConstantRmaxEntity
    {
        public string FittingModelIdentifier { get; set; }
        public double ConstantRmaxResponseUnit { get; set; }
        public double ConstantRmaxDalton { get; set; }
    }
}
