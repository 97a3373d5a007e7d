/*
 * Wraps one Result for display and reads through to it on every get, so the view model holds no
 * copies. It adds text derived from the result: culture-formatted responses and date, the
 * procedure name, and the target-reached message. ResultViewModelBase matches the Procedure text
 * when it decides whether a run used aim-for.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.ImmobilizationResult.Models;

namespace Solrato.Platform20.Control.ImmobilizationResult.ViewModels
{
    public class ResultItemViewModel: PropertyChangedNotifier
    {
        private readonly Result _resultItem;

        public ResultItemViewModel(Result resultItem)
        {
            _resultItem = resultItem;
        }

        public Result ResultItem
        {
            get { return _resultItem; }
        }

        public int Channel
        {
            get { return _resultItem.Channel; }
        }

        public int FlowCell
        {
            get { return _resultItem.FlowCell; }
        }

        public string CycleType
        {
            get { return _resultItem.CycleType; }
        }

        public string Ligand
        {
            get { return _resultItem.Ligand; }
        }

        public double? ResponseBound
        {
            get { return _resultItem.ResponseBound; }
        }

        public double? ResponseFinal
        {
            get { return _resultItem.ResponseFinal; }
        }

        /// <summary>
        /// Rounds to one decimal in the current culture, so 12.34 gives "12.3", or "12,3" where the
        /// decimal separator is a comma. A null response gives an empty string instead of null.
        /// </summary>
        public string ResponseFinalClipboardContent
        {
            get { return ResponseFinal?.ToString("0.0", CultureInfo.CurrentCulture) ?? ""; }
        }

        public string ResponseBoundClipboardContent
        {
            get { return ResponseBound?.ToString("0.0", CultureInfo.CurrentCulture) ?? ""; }
        }

        /// <summary>
        /// The stored offset is converted to the machine's local time before formatting.
        /// </summary>
        public string ImmobilizationDate
        {
            get { return _resultItem.ImmobilizationDate.LocalDateTime.ToString(CultureInfo.CurrentCulture); }
        }

        public string Comments
        {
            get { return _resultItem.Comments; }
        }

        public double ContactTime
        {
            get { return _resultItem.ContactTime; }
        }

        public int? MolecularWeight
        {
            get { return _resultItem.MolecularWeight; }
        }

        public byte State
        {
            get { return (byte)_resultItem.State; }
        }

        public Guid RunId
        {
            get { return _resultItem.RunId; }
        }

        /// <summary>
        /// Only AimFor gives "Aim for"; ContactTime, Default and any other value give "Contact
        /// time". ResultViewModelBase.IsAImForRun compares against the exact text "Aim for", so
        /// changing it here changes that check.
        /// </summary>
        public string Procedure
        {
            get
            {
                switch (_resultItem.StepType)
                {
                    case StepType.AimFor:
                        return "Aim for";
                    default:
                        return "Contact time";
                }
            }
        }

        public int TargetLevel
        {
            get { return _resultItem.TargetLevel; }
        }

        public string TargetReached
        {
            get { return GetTargetReachedText(); }
        }

        /// <summary>
        /// Returns an empty string for every row except the guiding row. For example, with guiding
        /// channel 2 and flow cell 3, only the row with Channel 2 and FlowCell 3 gets text.
        /// Default, and any value not listed in the switch, also leave it empty.
        /// </summary>
        private string GetTargetReachedText()
        {
            var result = string.Empty;

            if (IsGuidingRow())
            {
                var aimForResultType = _resultItem.AimForResultType;
                switch (aimForResultType)
                {
                    case AimForResultType.Default:
                        // dont show nothing so that it is printed as an empty value
                        break;
                    case AimForResultType.AimForOutOfLigand:
                        result = "Out of ligand";
                        break;
                    case AimForResultType.AimForMaxNoPulses:
                        result = "Maximum number of pulses reached";
                        break;
                    case AimForResultType.AimForResponseDecrease:
                        result = "Response decrease";
                        break;
                    case AimForResultType.AimForTargetLevelReached:
                        result = "Target level reached";
                        break;
                    case AimForResultType.PreConcentrationTooFast:
                        result = "Test injection too fast";
                        break;
                    case AimForResultType.PreConcentrationTooSlow:
                        result = "Test injection too slow";
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Both the channel and the flow cell must match; a row that matches only one of them is
        /// not the guiding row.
        /// </summary>
        private bool IsGuidingRow()
        {
            return _resultItem.Channel == _resultItem.GuidingChannel &&
                _resultItem.FlowCell == _resultItem.GuidingFlowCell;
        }
    }
}
