using System;
using System.Globalization;
using System.Windows;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.MethodBuilderModel.MethodSummary;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    /// <summary>
    /// This class represents the evaluation properties header.
    /// </summary>
    public class EvaluationPropertiesRunDetailsHeaderViewModel : PropertyChangedNotifier
    {
        private bool _isExpanded;
        private readonly RunMetadataModel _runMetadata;
        private readonly PublishedVersionModel? _publishedVersionModel;
        private readonly ISecurityHandler _securityHandler;
        private readonly IDialogService _dialogService;


        public RunMethodSummary? RunMethodSummary { get; }

        /// <summary>
        /// Command used to open current run definition in the control software.
        /// </summary>
        public DelegateCommand OpenRunInControlCommand { get; }

        /// <summary>
        /// Command used to open the method of the run in the control software.
        /// </summary>
        public DelegateCommand OpenMethodInControlCommand { get; }

        /// <summary>
        /// Command used to preview the method of the run.
        /// </summary>
        public DelegateCommand PreviewRunMethodCommand { get; }

        public EvaluationPropertiesRunDetailsHeaderViewModel(RunMetadataModel runMetadata, bool isGxPPublishedProcedure, PublishedVersionModel publishedVersionModel, ISecurityHandler securityHandler, IDialogService dialogService)
        {
            _runMetadata = runMetadata;
            _securityHandler = securityHandler;
            _dialogService = dialogService;
            _publishedVersionModel = publishedVersionModel;
            IsMdlMethod = runMetadata.IsMdlMethod;
            IsExpanded = false;
            OpenRunInControlCommand = new DelegateCommand(OpenRunInControl, CanOpenInControl);
            OpenMethodInControlCommand = new DelegateCommand(OpenMethodInControl, CanOpenInControl);
            PreviewRunMethodCommand = new DelegateCommand(PreviewRunMethod, RunMethodExists);
            // RunInfoMethodOrProcedureName is chosen once here and never raised again, so it shows
            // the procedure name for published GxP procedures and the method path otherwise.
            if (isGxPPublishedProcedure)
            {
                MethodOrProcedureHeader = "Procedure";
                RunInfoMethodOrProcedureName = RunInfoProcedureName;
                OpenMethodInControlHeader = "Open method in control software";
            }
            else
            {
                MethodOrProcedureHeader = "Method";
                RunInfoMethodOrProcedureName = RunInfoMethodName;
                OpenMethodInControlHeader = "Open in control software";
            }

            // Built last so the summary reads the method XML of the metadata stored above;
            // PreviewRunMethodCommand stays disabled while the summary is null.
            RunMethodSummary = RunMethodSummaryGenerator.Build(RunMethodAsXml);
        }



        /// <summary>
        /// Value determining if header is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    RaisePropertyChanged(()=> IsExpanded);
                    // MoreInfoButtonText depends on IsExpanded, so it must be raised with it or
                    // the button caption goes stale.
                    RaisePropertyChanged(()=> MoreInfoButtonText);
                }
            }
        }

        /// <summary>
        /// A flag indicating if the run definition is an MDL method
        /// </summary>
        public bool IsMdlMethod { get; }

        /// <summary>
        /// Flag for showing method info
        /// </summary>
        public bool ShowMethodInfo => _runMetadata != null && !_runMetadata.IsTool;

        /// <summary>
        /// The chip type (full path name)
        /// </summary>
        public string ChipInfoType => _runMetadata?.ChipData?.ChipType ?? string.Empty;

        /// <summary>
        /// The Name of the chip
        /// </summary>
        public string ChipInfoName => _runMetadata?.ChipData?.ChipName ?? string.Empty;

        /// <summary>
        /// The serial number or the batch number of the chip (if defined)
        /// </summary>
        public string ChipInfoLotNumber => _runMetadata?.ChipData?.LotNumber ?? string.Empty;

        /// <summary>
        /// The date the chip was first used.
        /// </summary>
        public DateTimeOffset? ChipFirstDockDate => _runMetadata?.ChipData?.FirstDockDate;

        /// <summary>
        /// The time the chip was first used.
        /// </summary>
        public string ChipInfoFirstDockTime
        {
            get
            {
                if (!ChipFirstDockDate.HasValue)
                    return string.Empty;

                return Formatter.FormatDate(ChipFirstDockDate.Value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// The date of the last modification event.
        /// </summary>
        public DateTimeOffset? ChipLastModificationDate => _runMetadata?.ChipData?.LastModificationDate;

        /// <summary>
        /// The time of the last modification event.
        /// </summary>
        public string ChipInfoLastModificationTime
        {
            get
            {
                if (!ChipLastModificationDate.HasValue)
                    return string.Empty;

                return Formatter.FormatDate(ChipLastModificationDate.Value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// The last date this chip was used for a run.
        /// </summary>
        public DateTimeOffset? ChipLastUseDate => _runMetadata?.ChipData?.LastUseDate;

        /// <summary>
        /// The date and time the chip was last used for a run.
        /// </summary>
        public string ChipInfoLastUseTime
        {
            get
            {
                if (ChipLastUseDate.HasValue)
                {
                    return Formatter.FormatDate(ChipLastUseDate.Value, CultureInfo.CurrentCulture);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// The name of the run
        /// </summary>
        public string RunInfoName => _runMetadata?.Name ?? string.Empty;

        /// <summary>
        /// The folder path of the run (the full folder path without the name of the run itself)
        /// </summary>
        public string RunInfoFolderPath
        {
            get
            {
                // Both parts must be present; a missing folder or name gives an empty string
                // rather than a half-built path such as "\Run1".
                if (_runMetadata?.FullFolderPath != null && _runMetadata.Name != null)
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}", _runMetadata.FullFolderPath, _runMetadata.Name);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// The method or procedure header string for the UI
        /// </summary>
        public string MethodOrProcedureHeader { get; }

        /// <summary>
        /// The header string for opening the method in the control software
        /// </summary>
        public string OpenMethodInControlHeader { get; }

        /// <summary>
        /// The name of the run method (the full relative path of the method to be executed)
        /// </summary>
        public string RunInfoMethodName => _runMetadata?.MethodAbsoluteName ?? string.Empty;

        /// <summary>
        /// The name of the run procedure (the full relative path of the procedure to be executed)
        /// </summary>
        public string RunInfoProcedureName => _publishedVersionModel?.Name ?? string.Empty;

        public string RunInfoMethodOrProcedureName { get; }


        /// <summary>
        /// The number of cycles the run returns a run method
        /// </summary>
        public string RunInfoCycleCount
        {
            get
            {
                if (_runMetadata == null)
                    return string.Empty;

                // Formats through the current culture, so digit shapes follow the user's regional
                // settings.
                return string.Format(CultureInfo.CurrentCulture, "{0}", _runMetadata.CycleCount);
            }
        }

        /// <summary>
        /// The data collection rate of the run (the sampling frequency / data points per second)
        /// </summary>
        public string RunInfoDataCollectionRate
        {
            get
            {
                // NaN marks a rate that is not set and is shown as an empty field, not as text.
                if (_runMetadata != null && !float.IsNaN(_runMetadata.DataCollectionRate))
                {
                    // A rate within 0.05 of a whole number shows with no decimals, so 10.02 shows
                    // as "10" while 10.3 keeps one decimal.
                    if (IsDataCollectionRateInteger())
                    {
                        return Formatter.WithNoDecimals(_runMetadata.DataCollectionRate);
                    }

                    return Formatter.WithOneDecimal(_runMetadata.DataCollectionRate);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// The running buffer of the run
        /// </summary>
        public string RunInfoRunningBuffer
        {
            get
            {
                if (_runMetadata == null)
                    return string.Empty;

                return _runMetadata.RunningBuffer;
            }
        }

        /// <summary>
        /// The data collection rate of the run (the sampling frequency / data points per second).
        /// Represented as a <see cref="float"/>.
        /// </summary>
        public float? RunInfoDataCollectionRateAsNumber
        {
            get
            {
                if (_runMetadata != null && !float.IsNaN(_runMetadata.DataCollectionRate))
                {
                    return _runMetadata.DataCollectionRate;
                }

                return null;
            }
        }

        /// <summary>
        /// Expects _runMetadata to be non-null; callers check it first. The 0.05 band matches
        /// one-decimal display: anything closer to a whole number would read as ".0".
        /// </summary>
        public bool IsDataCollectionRateInteger()
        {
            // AwayFromZero makes an exact half such as 2.5 round to 3, giving a distance of 0.5,
            // so it is treated as not whole.
            return Math.Abs(_runMetadata.DataCollectionRate -
                            Math.Round(_runMetadata.DataCollectionRate, MidpointRounding.AwayFromZero)) < 0.05;
        }

        /// <summary>
        /// The number of cycles the run returns a run method. Represented as a <see cref="int"/>.
        /// </summary>
        public int? RunInfoCycleCountAsNumber => _runMetadata?.CycleCount;

        /// <summary>
        /// The start time of the run. It was showed in the hour: mintue AM/PM.
        /// </summary>
        public DateTimeOffset? RunStartTime => RunCreatedOn;

        /// <summary>
        /// The start time of the run. It was showed in the hour: mintue AM/PM.
        /// </summary>
        public string RunInfoStartTime
        {
            get
            {
                if (!RunStartTime.HasValue)
                    return string.Empty;

                return Formatter.FormatDate(RunStartTime.Value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// The end time of the run. It was showed in the hour: mintue AM/PM.
        /// </summary>
        public DateTimeOffset? RunEndTime => _runMetadata?.EndTimestamp;

        /// <summary>
        /// The end time of the run. It was showed in the hour: mintue AM/PM.
        /// </summary>
        public string RunInfoEndTime
        {
            get
            {
                if (!RunEndTime.HasValue)
                    return string.Empty;

                return Formatter.FormatDate(RunEndTime.Value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// The name of the run creator
        /// </summary>
        public string RunInfoCreatedBy => _runMetadata?.CreatedByFullName ?? string.Empty;

        /// <summary>
        /// The date and time the run was created.
        /// </summary>
        public DateTimeOffset? RunCreatedOn => _runMetadata?.CreatedDate;

        /// <summary>
        /// The date and time the run was created formastted, only contains the shortdatetime of the createdOn DateTime
        /// </summary>
        public string RunInfoCreatedOn
        {
            get
            {
                if (!RunCreatedOn.HasValue)
                    return string.Empty;

                return Formatter.FormatDate(RunCreatedOn.Value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// The type of instrument the run was performed on
        /// </summary>
        public string InstrumentType
        {
            get
            {
                // Unlike the other getters this reads _runMetadata with no null check.
                return EnumDisplayNames.ToDisplayName(_runMetadata.InstrumentType);
            }
        }

        /// <summary>
        /// The serial number of the instrument as defined in the LogBook.
        /// </summary>
        public string InstrumentId
        {
            get
            {

                return Formatter.FormatInteger(_runMetadata.InstrumentId);
            }
        }

        /// <summary>
        /// The method used for the pressed run in xml format
        /// The information has to be printed formatted like in the control software UI
        /// </summary>
        public string RunMethodAsXml => _runMetadata.RunMethodAsXml;

        public string MoreInfoButtonText
        {
            get { return IsExpanded ? "Less info" : "More info"; }
        }

        /// <summary>
        /// Both open commands need the user to be allowed to proceed, the control software to be
        /// installed, and a run of a supported instrument type; NotSupported runs are never opened.
        /// </summary>
        private bool CanOpenInControl()
        {
            if (!_securityHandler.ProceedAllowed || !ControlIsInstalled())
            {
                return false;
            }

            return _runMetadata.InstrumentType != EvaluationManagement.DataModels.InstrumentType.NotSupported;
        }

        private void OpenRunInControl()
        {
            _securityHandler.Navigator.StartAnotherApplication(SolratoInsightApplicationType.Control, NavigationTarget.ShowRunEditor, _runMetadata.RunId);
        }

        private void OpenMethodInControl()
        {
            // Passes the run id, not a method id, so the control software finds the method through
            // the run.
            _securityHandler.Navigator.StartAnotherApplication(SolratoInsightApplicationType.Control, NavigationTarget.ShowMethodEditor, _runMetadata.RunId);
        }

        /// <summary>
        /// A missing security handler or navigator counts as not installed, which keeps the open
        /// commands disabled.
        /// </summary>
        private bool ControlIsInstalled() =>
            _securityHandler?.Navigator?.IsAnotherApplicationInstalled(SolratoInsightApplicationType.Control) ??
            false;


        private bool RunMethodExists()
        {
            return RunMethodSummary != null;
        }

        private void PreviewRunMethod()
        {
            // Only reached when RunMethodSummary is non-null, because RunMethodExists guards the
            // command.
            var runMethodModel = new RunMethodViewModel("Method summary", RunMethodSummary);
            _dialogService.ShowModalDialog(runMethodModel);
        }
    }
}
