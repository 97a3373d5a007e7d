/*
 * A log entry pairs a string Id with a type naming which input was missing: the control molecular
 * weight, the ligand level, the ligand molecular weight or the sample molecular weight.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning
{
    public class ExpectedRmaxCalculatorLogEntryEntity
    {
        public string Id { get; set; }

        public ExpectedRmaxCalculatorLogEntryTypeDal LogEntryType { get; set; }
    }

    public enum ExpectedRmaxCalculatorLogEntryTypeDal
    {
        RmaxControlMolecularWeightMissing,
        ImmobilizedLigandLevelMissing,
        ImmobilizedLigandMolecularWeightMissing,
        SampleMolecularWeightMissing,
    }
}
