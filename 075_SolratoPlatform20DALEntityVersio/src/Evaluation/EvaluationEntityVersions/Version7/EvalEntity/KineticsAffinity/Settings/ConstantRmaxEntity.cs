/*
 * Holds a constant Rmax in response units and in daltons for the fitting model named by the
 * identifier, plus a flag saying whether it is applied.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings
{
    public class ConstantRmaxEntity
    {
        public string FittingModelIdentifier { get; set; }
        public double ConstantRmaxResponseUnit { get; set; }
        public double ConstantRmaxDalton { get; set; }
        public bool IsApplied { get; set; }
    }
}
