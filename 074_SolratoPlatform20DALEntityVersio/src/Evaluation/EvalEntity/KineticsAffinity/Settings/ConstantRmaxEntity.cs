/*
 * Constant Rmax for one fitting model, given in response units and in daltons, with a flag saying
 * whether it is applied.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings
{
    public class ConstantRmaxEntity
    {
        public string FittingModelIdentifier { get; set; }
        public double ConstantRmaxResponseUnit { get; set; }
        public double ConstantRmaxDalton { get; set; }
        public bool IsApplied { get; set; }
    }
}
