/*
 * Stores a constant Rmax in two units against a fitting model identifier, plus an IsApplied
 * switch; nothing here converts between or checks the two values.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings
{
    public class ConstantRmaxEntity
    {
        public string FittingModelIdentifier { get; set; }
        public Double ConstantRmaxResponseUnit { get; set; }
        public Double ConstantRmaxDalton { get; set; }

        public bool IsApplied { get; set; }
    }
}
