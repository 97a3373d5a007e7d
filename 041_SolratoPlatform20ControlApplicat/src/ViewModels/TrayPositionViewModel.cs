/*
 * Presents one autosampler tray of a run: its position label in the hotel, its tray number, and
 * the sample and reagent rack texts. The position label is composed in the constructor and
 * recomposed on each hotel state change, through a handler subscribed at construction and removed
 * on Dispose. The tray number appears only while the run is running, and the rack texts only for a
 * running method-builder run. The small tray view is never shown, and its view model is always
 * null.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ApplicationManagement.Properties;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.HotelPresentation.Models;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.Hotel;
using Solrato.Platform20.Control.MethodBuilder.Models;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.Common;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public class TrayPositionViewModel : ValidatingViewModel
    {
        private Run _run;
        private Method _method;
        private int _trayIndex;
        private IRackTray _trayInfoMdl;
        private IControlSoftware _controlSoftware;
        private readonly bool _isLargeHotel;
        private bool _isPinned;
        private string _trayPosition;
        private bool _disposed;

        public TrayPositionViewModel(
            IControlSoftware controlSoftware,
            Run run, 
            Method method, 
            IRackTray rackTray,
            int trayIndex)
        {
            _run = run;
            _method = method;
            _trayIndex = trayIndex;
            _trayInfoMdl = rackTray;
            _controlSoftware = controlSoftware;
            // Missing control software or hotel counts as a small hotel, so positions 1 and 2 are
            // labelled Upper and Lower.
            _isLargeHotel = controlSoftware?.Hotel?.LargeHotel ?? false;
            // The hotel subscription made here is removed only by Dispose.
            AddEventListeners();
            SetInitTrayPosition();
        }

        public int TrayPositionInHotel
        {
            get
            {
                return _trayInfoMdl.TrayPositionInHotel;
            }
        }

        private void SetInitTrayPosition()
        {
            var loadedTray = LoadedAutosamplerTray.Undefined;
            if (_controlSoftware != null)
            {
                // Without control software the loaded tray passed on stays Undefined.
                loadedTray = _controlSoftware.LoadedTray;
            }

            TrayPosition = ComposeTrayPositionText(_isLargeHotel, _trayInfoMdl.TrayPositionInHotel, loadedTray);
        }

        private void AddEventListeners()
        {
            // When control software is present its Hotel is dereferenced directly, so it must be
            // set at this point.
            if (_controlSoftware != null)
            {
                _controlSoftware.Hotel.StateChanged += ControlSoftwareSampleHotelStateChanged;
            }
        }

        private void RemoveEventListeners()
        {
            if (_controlSoftware != null)
            {
                _controlSoftware.Hotel.StateChanged -= ControlSoftwareSampleHotelStateChanged;
            }
        }

        public bool SmallTrayViewVisible
        {
            get
            {
                // Only assay and scouting runs showed the small tray view; this version has
                // neither run type.
                return false;
            }
        }

        /// <summary>
        /// True only for a run whose type is method builder; a null run or run type hides it.
        /// </summary>
        public bool TextTrayInfoVisible
        {
            get
            {
                return _run != null && _run.RunType != null &&
                    (_run.RunType.ApplicationType == RunTypeEnumeration.MethodBuilder);
            }
        }

        /// <summary>
        /// Gates all the per-run texts below; a null run counts as not running, so a true result
        /// guarantees a run.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return _run != null && _run.State == RunState.Running;
            }
        }

        public TrayViewModel SmallTrayViewModel
        {
            get
            {
                if (!IsRunning)
                {
                    return null;
                }

                if (_run == null || _method == null)
                {
                    return null;
                }

                // Only assay and scouting runs got a tray view; this version has neither run type.
                return null;
            }
        }

        public string TrayNumber
        {
            get
            {
                if (!IsRunning)
                {
                    return null;
                }
                // One-based label: tray index 0 shows as "Tray 1".
                return string.Format(CultureInfo.CurrentCulture, "Tray {0}", _trayIndex + 1);
            }
        }

        public string LeftRackInfo
        {
            get
            {
                if (!IsRunning)
                {
                    return null;
                }

                if (_run == null)
                {
                    return null;
                }

                // A running run with no run type throws here rather than returning null.
                if (_run.RunType.ApplicationType != RunTypeEnumeration.MethodBuilder)
                {
                    return null;
                }

                if (_trayInfoMdl == null)
                {
                    return null;
                }

                // The id and name are joined with a comma only when the id is set. Id R1 with name
                // Plate gives "R1, Plate", a name alone gives "Plate", and an empty id and name
                // give an empty string, not "Not used".
                string result = "Not used";
                if (_trayInfoMdl.SampleRack != null)
                {
                    string part1 = string.IsNullOrEmpty(_trayInfoMdl.SampleRack.UserDefinedId) ? string.Empty : _trayInfoMdl.SampleRack.UserDefinedId + ", ";
                    string part2 = string.IsNullOrEmpty(_trayInfoMdl.SampleRack.Name) ? string.Empty : _trayInfoMdl.SampleRack.Name;
                    result = part1 + part2;
                }
                return result;
            }
        }

        public string RightRackInfo
        {
            get
            {
                if (!IsRunning)
                {
                    return null;
                }

                // IsRunning already guarantees a run. Missing tray info or a missing reagent rack
                // give "Not used" rather than null.
                if (_run.RunType.ApplicationType != RunTypeEnumeration.MethodBuilder)
                {
                    return null;
                }

                string result = "Not used";
                if (_trayInfoMdl?.ReagentRack != null)
                {
                    string part1 = string.IsNullOrEmpty(_trayInfoMdl.ReagentRack.UserDefinedId) ? string.Empty : _trayInfoMdl.ReagentRack.UserDefinedId + ", ";
                    string part2 = string.IsNullOrEmpty(_trayInfoMdl.ReagentRack.Name) ? string.Empty : _trayInfoMdl.ReagentRack.Name;
                    result = part1 + part2;
                }
                return result;
            }
        }

        public bool IsPinned
        {
            get { return _isPinned; }
            set
            {
                if (value == _isPinned)
                {
                    return;
                }

                _isPinned = value;
                RaisePropertyChanged(() => IsPinned);
            }
        }

        public string TrayPosition
        {
            get { return _trayPosition; }
            set 
            { 
                // Only a changed text raises PropertyChanged, so repeated hotel events with the
                // same label cause no UI update.
                if (_trayPosition == value)
                {
                    return;
                }

                _trayPosition = value;
                RaisePropertyChanged(() => TrayPosition); 
            }
        }

        /// <summary>
        /// Large hotels always show "Shelf N". Small hotels show Upper for position 1 and Lower for
        /// position 2, and any other position falls back to the shelf text, so position 3 gives
        /// "Shelf 3".
        /// </summary>
        private static string ComposeTrayPositionText(bool isLargeHotel, int trayPositionInHotel, LoadedAutosamplerTray currentlyLoadedTray)
        {
            var result = string.Format(CultureInfo.CurrentCulture, "Shelf {0}", trayPositionInHotel);

            if (isLargeHotel)
            {
                return result;
            }

            if (trayPositionInHotel == 1)
            {
                result = "Upper";
            }
            else if (trayPositionInHotel == 2)
            {
                result = "Lower";
            }

            return result;
        }

        private void HandleSampleHotelStateChanged(LoadedAutosamplerTray loadedTray)
        {
            TrayPosition = ComposeTrayPositionText(_isLargeHotel, _trayInfoMdl.TrayPositionInHotel, loadedTray);
        }

        private void ControlSoftwareSampleHotelStateChanged(object sender, SampleHotelStateChangedEventArgs args)
        {
            // Events without arguments are ignored and leave the label unchanged.
            if (args != null)
            {
                HandleSampleHotelStateChanged(args.LoadedAutosamplerTray);
            }
        }

        /// <summary>
        /// Unhooks the hotel handler once, so the hotel's event no longer references this view
        /// model; the base Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveEventListeners();
                }

                _disposed = true;
            }
            
            base.Dispose(disposing);
        }
    }
}
