/*
 * Keeps one numbered row of text cell values keyed by column name, and reports every edit back to
 * the owning setup view model through a callback.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EpitopeBinningSetup
{
    public class AntibodyRow
    {
        public int RowNumber { get; }
        private readonly ICallbackEpitopeBinningSetupViewModel _epitopeBinningSetupViewModelCallback;
        /// <summary>
        /// Filled lazily by SetValue, so a column the row has never been given has no entry here.
        /// </summary>
        private Dictionary<string,string> _rowValueDictionary;

        public AntibodyRow(ICallbackEpitopeBinningSetupViewModel epitopeBinningSetupViewModelCallback, int rowNumber)
        {
            RowNumber = rowNumber;
            _epitopeBinningSetupViewModelCallback = epitopeBinningSetupViewModelCallback;
            _rowValueDictionary = new Dictionary<string, string>();
        }

        /// <summary>
        /// Returns an empty string for any column that was never set, so callers cannot tell an
        /// unset cell from one set to empty.
        /// </summary>
        public string GetValue(string columnName)
        {
            if (_rowValueDictionary.ContainsKey(columnName))
                return _rowValueDictionary[columnName];
            return string.Empty;
        }

        /// <summary>
        /// Adds or overwrites the column's value, then notifies the callback; this runs even when
        /// the new value equals the old one.
        /// </summary>
        public void SetValue(string columnName, string value)
        {
            if (_rowValueDictionary.ContainsKey(columnName))
            {
                _rowValueDictionary[columnName] = value;
            }
            else
            {
                _rowValueDictionary.Add(columnName, value);
            }

            // Only the "Solution" column triggers this extra callback, and it fires before the
            // general UpdatedSettingValue.
            if (columnName == "Solution")
            {
                _epitopeBinningSetupViewModelCallback.SolutionValueUpdated(this, value);
            }

            _epitopeBinningSetupViewModelCallback.UpdatedSettingValue();
        }
    }
}
