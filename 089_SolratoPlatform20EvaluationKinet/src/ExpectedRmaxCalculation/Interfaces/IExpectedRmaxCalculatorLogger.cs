/*
 * Collects expected Rmax log entries, each with or without an id. Entries can be queried by type,
 * both for whether any exist and for the ids recorded, and Clear empties the collection.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces
{
    public interface IExpectedRmaxCalculatorLogger
    {
        void AddLogEntry(ExpectedRmaxCalculatorLogEntryType logEntryType);

        void AddLogEntry(string id, ExpectedRmaxCalculatorLogEntryType logEntryType);

        bool ContainsLogEntry(ExpectedRmaxCalculatorLogEntryType logEntryType);

        IReadOnlyList<string> GetLogEntryIds(ExpectedRmaxCalculatorLogEntryType logEntryType);

        void Clear();
    }
}
