/*
 * Holds one table variable: its key, a fixed index, and a numeric flag that stays settable so
 * ReportPointTableVariables can clear it when a later entry with the same key is not numeric.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable
{
    internal class ReportPointTableVariable
    {
        public string Key { get; }

        public bool IsNumericalValue { get; set; }

        public int Index { get; }

        public ReportPointTableVariable(string key, bool isNumericalValue, int index)
        {
            Key = key;
            IsNumericalValue = isNumericalValue;
            Index = index;
        }
    }
}
