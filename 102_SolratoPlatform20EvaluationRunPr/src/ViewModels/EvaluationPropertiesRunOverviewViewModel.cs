using System;
using System.Globalization;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    /// <summary>
    /// Represents the run overview presentation for a single run in the properties view model
    /// </summary>
    public class EvaluationPropertiesRunOverviewViewModel : PropertyChangedNotifier
    {
        private readonly RunMetadataModel _runData;
        private readonly int _runCount;
        private readonly ISecurityHandler? _securityHandler;

        public EvaluationPropertiesRunOverviewViewModel(
            RunMetadataModel runData, int runCount, bool isGxPPublishedProcedure, ISecurityHandler? securityHandler)
        {
            _runData = runData;
            _runCount = runCount;
            _securityHandler = securityHandler;
            OpenMethodInControlCommand = new DelegateCommand(OpenMethodInControl, CanOpenInControl);
            IsGxPPublishedProcedure = isGxPPublishedProcedure;
        }

        public bool IsGxPPublishedProcedure { get; }

        /// <summary>
        /// The run number is shown only when the evaluation has more than one run.
        /// </summary>
        public bool RunNumberVisible => _runCount > 1;

        /// <summary>
        /// The number of a single run.
        /// </summary>
        public string RunNumberString => _runData.RunNumber.ToString(CultureInfo.CurrentCulture);

        /// <summary>
        /// The number of a single run.
        /// </summary>
        public int RunNumber => _runData.RunNumber;
        public Guid RunId => _runData.RunId;

        /// <summary>
        /// The description (or name) of a method run.
        /// </summary>
        public string RunName => _runData.Name;

        /// <summary>
        /// The folder path of a method run.
        /// </summary>
        public string RunFolderPath =>
            string.Format(CultureInfo.CurrentCulture, "{0}\\{1}", _runData.FullFolderPath, _runData.Name);

        /// <summary>
        /// The creator of a method run.
        /// </summary>
        public string CreatedBy => _runData.CreatedByFullName;

        public DateTimeOffset RunCreatedDate => _runData.CreatedDate;

        /// <summary>
        /// The creation date of a single run
        /// </summary>
        public string CreatedOn => Formatter.FormatDate(RunCreatedDate, CultureInfo.CurrentCulture);

        /// <summary>
        /// The login name of a single run
        /// </summary>
        public string IdentityName => _runData.CreatedByIdentityName;


        /// <summary>
        /// Command used to open the method of the run in the control software.
        /// </summary>
        public DelegateCommand OpenMethodInControlCommand { get; }


        /// <summary>
        /// The command cannot execute if the view model was constructed without a security
        /// handler.
        /// </summary>
        private bool CanOpenInControl()
        {
            if (_securityHandler == null || !_securityHandler.ProceedAllowed || !ControlIsInstalled())
            {
                return false;
            }

            return _runData.InstrumentType != InstrumentType.NotSupported;
        }

        private void OpenMethodInControl()
        {
            // Despite the command name, this opens the run editor, not the method editor.
            _securityHandler!.Navigator.StartAnotherApplication(SolratoInsightApplicationType.Control,
                NavigationTarget.ShowRunEditor, _runData.RunId);
        }

        private bool ControlIsInstalled() =>
            _securityHandler?.Navigator?.IsAnotherApplicationInstalled(SolratoInsightApplicationType.Control) ??
            false;
    }
}
