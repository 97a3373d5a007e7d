/*
 * Wraps one group-selection settings entry so a view can show its key and toggle whether that
 * group goes into the export. The include flag is written straight through to the settings object,
 * so the settings hold the state, not this wrapper.
 */
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportGroupViewModel : ValidatingViewModel
    {
        private readonly EvaluationExportSettingsGroupSelectionModel _groupSettings;

        public EvaluationExportGroupViewModel(EvaluationExportSettingsGroupSelectionModel groupSettings)
        {
            _groupSettings = groupSettings;
            RaisePropertyChanged(() => GroupKey);
            RaisePropertyChanged(() => IncludeGroup);
        }

        public string GroupKey
        {
            get { return _groupSettings.GroupKey; }
        }

        public bool IncludeGroup
        {
            get { return _groupSettings.IsIncluded; }
            set
            {
                // Written before notifying so bound readers see the updated settings value.
                _groupSettings.IsIncluded = value;
                RaisePropertyChanged(() => IncludeGroup);
            }
        }
    }
}
