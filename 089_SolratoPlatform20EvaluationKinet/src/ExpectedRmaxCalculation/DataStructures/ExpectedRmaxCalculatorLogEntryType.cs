/*
 * Kinds of log entry, each naming a piece of input found missing, with implicit values 0 to 3 in
 * declaration order.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures
{
    public enum ExpectedRmaxCalculatorLogEntryType
    {
        RmaxControlMolecularWeightMissing,

        ImmobilizedLigandLevelMissing,

        ImmobilizedLigandMolecularWeightMissing,

        SampleMolecularWeightMissing
    }
}
