/*
 * Holds six lock flags for an injection's solution, concentration, molecular weight, mix solution,
 * dilution factor and control type; each flag is set once by the constructor and is read-only
 * afterwards.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class GxPInjectLocks
    {
        public bool IsSolutionLocked { get; }
        public bool IsConcentrationLocked { get; }
        public bool IsMolecularWeightLocked { get; }
        public bool IsMixSolutionLocked { get; }
        public bool IsDilutionFactorLocked { get; }
        public bool IsControlTypeLocked { get; }

        /// <summary>
        /// Takes the flags in the same order as the properties are declared, so positional callers
        /// must keep that order or the flags end up swapped.
        /// </summary>
        public GxPInjectLocks(bool isSolutionLocked, bool isConcentrationLocked, bool isMolecularWeightLocked, bool isMixSolutionLocked, bool isDilutionFactorLocked, bool isControlTypeLocked)
        {
            IsSolutionLocked = isSolutionLocked;
            IsConcentrationLocked = isConcentrationLocked;
            IsMolecularWeightLocked = isMolecularWeightLocked;
            IsMixSolutionLocked = isMixSolutionLocked;
            IsDilutionFactorLocked = isDilutionFactorLocked;
            IsControlTypeLocked = isControlTypeLocked;
        }
    }
}
