/*
 * Immutable pairing of the table variables with an integer start index; the constructor stores
 * both values as given and does not check them.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable
{
    internal class ReportPointTableInjectionData
    {
        public ReportPointTableVariables TableVariables { get; }

        public int StartIndex { get; }

        public ReportPointTableInjectionData(ReportPointTableVariables tableVariables, int startIndex)
        {
            TableVariables = tableVariables;
            StartIndex = startIndex;
        }
    }
}
