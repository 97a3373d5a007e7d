/*
 * Holds a fixed Rmax value, in response units and in daltons, tied to a fitting model by its
 * identifier string.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings
{
    public class ConstantRmaxEntity
    {
        public string FittingModelIdentifier { get; set; }

        public double ConstantRmaxResponseUnit { get; set; }

        public double ConstantRmaxDalton { get; set; }
    }

}
