/*
 * Holds a constant Rmax value in response units and in daltons, tied to a fitting model through an
 * identifier string.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings
{
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("ReSharper", "IntroduceOptionalParameters.Global")]
    public class ConstantRmaxEntity
    {
        public string FittingModelIdentifier { get; set; }

        public double ConstantRmaxResponseUnit { get; set; }

        public double ConstantRmaxDalton { get; set; }

    }
}
