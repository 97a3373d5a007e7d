/*
 * Holds the log entries from an expected Rmax calculation; the list is null until assigned.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning
{
    using System.Collections.Generic;

    public class ExpectedRmaxCalculatorLogEntity
    {
        public List<ExpectedRmaxCalculatorLogEntryEntity> LogEntries { get; set; }
    }
}
