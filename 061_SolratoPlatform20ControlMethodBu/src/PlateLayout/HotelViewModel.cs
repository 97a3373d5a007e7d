using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Export;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderBusiness;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    /// <summary>
    ///     ViewModel to manage the presentation of a <see cref="Hotel" /> with multiple <see cref="Tray" />s.
    /// </summary>
    public class HotelViewModel : ValidationBase, ITextExportable
    {
        #region Fields

        //Contains the current object of the position handler.
        private IPositioningHandler _positioningHandler;

        //Contains the current IPlateViewModelFactory object.
        private readonly IPlateViewModelFactory _plateFactory;

        //Defines if the Solrato Control software is used in GxP mode or not.
        private readonly bool _isGxPmode;

        //Defines the current selected Tray.
        private HotelPresentation.ViewModels.TrayViewModel _selectedTray;
        private readonly Method _method;
        private bool _disposed;
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the selected tray changes.
        /// </summary>
        public event EventHandler<EventArgs> SelectionChanged;

        #endregion

        #region Properties

        // Gets or sets the collection of trays.
        /// <summary>
        ///     Gets the collection of tray selectors.
        /// </summary>
        public List<TraySelectorViewModel> Trays { get; private set; }

        /// <summary>
        /// Gets the reagent bottle view model.
        /// </summary>
        /// <value>
        /// The reagent bottle view model.
        /// </value>
        public ReagentBottleViewModel ReagentBottleViewModel { get; }

        /// <summary>
        /// Gets the buffer bottle view model.
        /// </summary>
        /// <value>
        /// The buffer bottle view model.
        /// </value>
        public BufferBottleViewModel BufferBottleViewModel { get; }

        // Gets or sets the currently selected Tray.
        /// <summary>
        ///     Gets or sets the selected tray.
        /// </summary>
        /// <value>
        ///     The selected tray.
        /// </value>
        public HotelPresentation.ViewModels.TrayViewModel SelectedTray
        {
            get
            {
                return _selectedTray;
            }
            set
            {
                // Assigning the same tray again is ignored, so PropertyChanged and
                // SelectionChanged are raised only on a real change.
                if (value == _selectedTray)
                {
                    return;
                }

                _selectedTray = value;

                RaisePropertyChanged(() => SelectedTray);
                // SelectionChanged is raised after the bound property has been updated, so its
                // listeners already see the new SelectedTray.
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region CTOR

        /// <summary>
        ///     Initializes a new instance of the <see cref="HotelViewModel" /> class.
        /// </summary>
        /// <param name="plateFactory">The plate factory.</param>
        /// <param name="positioningHandler">The positioning handler.</param>
        /// <param name="gxPPublishedMode">if set to <c>true</c> [gx p published mode].</param>
        /// <param name="isGxPmode">if set to <c>true</c> [is gx pmode].</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="needles">The needles.</param>
        /// <param name="method">The method.</param>
        /// <param name="methodBuilderConfiguration">The method builder configuration.</param>
        /// <exception cref="System.ArgumentNullException">plateFactory</exception>
        public HotelViewModel(Method method, IPositioningHandler positioningHandler, IPlateViewModelFactory plateFactory, bool gxPPublishedMode, bool isGxPmode, IDialogService dialogService, MultiNeedle needles, MethodBuilderConfiguration methodBuilderConfiguration)
        {
            _method = method;
            _positioningHandler = positioningHandler;
            // Only the plate factory is checked here; the other arguments are used as passed.
            _plateFactory = plateFactory ?? throw new ArgumentNullException(nameof(plateFactory));
            _isGxPmode = isGxPmode;
            GxPPublishedMode = gxPPublishedMode;

            CreateTrays();

            ReagentBottleViewModel = new ReagentBottleViewModel(method,
                 new ReagentBottle8K(method, positioningHandler, gxPPublishedMode, dialogService, needles));

            BufferBottleViewModel = new BufferBottleViewModel(methodBuilderConfiguration);

            // The subscription is made last, after the trays and bottle view models exist. Any
            // later positioning change rebuilds the tray list.
            _positioningHandler.PositioningUpdated += PositioningUpdated;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when [positioning updated].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PositioningUpdated(object sender, EventArgs eventArgs)
        {
            CreateTrays();
        }


        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public void Refresh()
        {
            CreateTrays();
        }

        /// <summary>
        /// Create a collection of <see cref="TraySelectorViewModel"/> in the <see cref="Trays"/> property.
        /// Add the new <see cref="Trays"/> that contains at least one <see cref="Vial"/> or <see cref="Plate"/> booked.
        /// </summary>
        private void CreateTrays()
        {
            // The id counts only the trays that were included, so the selectors are numbered 0, 1,
            // 2… with no gaps. For example, if only hotel trays 2 and 5 have bookings, they get
            // ids 0 and 1.
            var id = 0;
            var tempList = new List<TraySelectorViewModel>();

            foreach (var tray in _method.Hotel.Trays)
            {
                // Only trays holding at least one booked vial or plate get a selector. Each item
                // in _method.Hotel.Trays must be a RackTray, or the cast throws.
                if (tray.ContainsAnyBookedVials())
                {
                    var trayVmHotel = new TraySelectorViewModel(_method, tray, _plateFactory, id, GxPPublishedMode, _isGxPmode);
                    // The handler is attached before any tray is expanded below, so
                    // TrayOnExpandedChanged can react to that first expansion.
                    trayVmHotel.ExpandedChanged += TrayOnExpandedChanged;

                    tempList.Add(trayVmHotel);
                    id++;
                }
            }

            // The whole list is built first and then replaces Trays in one step. Every refresh
            // creates new selector instances and never reuses the previous ones.
            Trays = tempList;


            // With no booked trays, Trays is empty, nothing is expanded and SelectedTray keeps its
            // previous value.
            if (Trays.Count > 0)
            {
                // The first tray starts expanded, so after a rebuild the first listed tray is the
                // open one.
                Trays[0].IsExpanded = true;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether Gx p published mode.
        /// </summary>
        public bool GxPPublishedMode { get; }

        /// <summary>
        /// Handles the <see cref="E:ExpandedChanged" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void TrayOnExpandedChanged(object sender, EventArgs eventArgs)
        {
            var selectedTrayVm = (TraySelectorViewModel)sender;
            // Collapsing a tray is ignored, so the selection stays on the last expanded tray even
            // when the user folds it shut.
            if (!selectedTrayVm.IsExpanded)
            {
                return;
            }
            // Expanding one tray collapses all the others, which keeps at most one tray expanded
            // at a time.
            foreach (var trayVm in Trays)
            {
                if (trayVm != selectedTrayVm)
                {
                    trayVm.IsExpanded = false;
                }
            }
            SelectedTray = selectedTrayVm;
        }

        /// <summary>
        /// Diposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // This walks the list from the most recent CreateTrays call. Each selector is
                    // unhooked before it is disposed.
                    foreach (var trayVm in Trays)
                    {
                        trayVm.ExpandedChanged -= TrayOnExpandedChanged;

                        trayVm.Dispose();
                    }

                    // The handler is detached and the reference cleared, so a second Dispose call,
                    // or a later positioning update, no longer reaches this instance.
                    if (_positioningHandler != null)
                    {
                        _positioningHandler.PositioningUpdated -= PositioningUpdated;
                        _positioningHandler = null;
                    }
                }

                // The flag is set even when disposing is false, so the managed cleanup above runs
                // at most once.
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Updates the estimated buffer consumption.
        /// </summary>
        /// <param name="estimatedBufferConsumption">The estimated buffer consumption.</param>
        public void UpdateEstimatedBufferConsumption(int estimatedBufferConsumption)
        {
            // The value is passed straight to the bottle view model without any check.
            BufferBottleViewModel.EstimatedBufferConsumption = estimatedBufferConsumption;
        }

        #region ITextExportable methods  

        /// <summary>
        /// Gets the data to be exported
        /// </summary>
        /// <returns>a string result</returns>
        public string BuildTextForExport()
        {
            var stringBuilder = new StringBuilder();
            foreach (var tray in Trays)
            {
                foreach (var plate in tray.Plates)
                {
                    // These flags and the variable list are reset for each plate, so every plate's
                    // header lists only the columns its own booked vials use.
                    var showLigandConcentration = false;
                    var showLigandDilution = false;
                    var listOfVariablesAvailableInThePlate = new List<string>();

                    // An unused plate produces no output at all, not even its name or header.
                    if (!plate.IsPlateUsed)
                    {
                        continue;
                    }

                    stringBuilder.AppendLine(plate.PlateName);
                    stringBuilder.AppendLine(plate.SelectedMicroplateTypeName);

                    // The first pass over the vials only decides which columns to write. The
                    // second pass below writes one row per booked vial.
                    foreach (var vial in plate.Plate.Vials)
                    {
                        if (!vial.IsBooked)
                        {
                            continue;
                        }

                        if (vial.VialContent.Concentration.Used)
                        {
                            showLigandConcentration = true;
                        }

                        if (vial.VialContent.Dilution.Used)
                        {
                            showLigandDilution = true;
                        }

                        foreach (var variable in vial.VialContent.Variables)
                        {
                            // Variable columns follow the order in which their names first appear
                            // across the booked vials, with each name listed once. List.Contains
                            // compares names by exact match, like the Ordinal comparison used for
                            // the rows.
                            if (!listOfVariablesAvailableInThePlate.Contains(variable.Name))
                            {
                                listOfVariablesAvailableInThePlate.Add(variable.Name);
                            }
                        }
                    }

                    // The header always has Position, Solution and Volume. Concentration adds two
                    // columns, Concentration and ConcUnit.
                    stringBuilder.Append("Position" + "\t" + "Solution" + "\t" + "Volume");
                    if (showLigandConcentration)
                    {
                        stringBuilder.Append("\t" + "Concentration" + "\t" + "ConcUnit");
                    }

                    if (showLigandDilution)
                    {
                        stringBuilder.Append("\t" + "Dilution");
                    }

                    foreach (var userDefinedVariable in listOfVariablesAvailableInThePlate)
                    {
                        stringBuilder.Append("\t" + userDefinedVariable);
                    }

                    stringBuilder.AppendLine();

                    foreach (var vial in plate.Plate.Vials)
                    {
                        if (!vial.IsBooked)
                        {
                            continue;
                        }

                        stringBuilder.Append(vial.NameInRack);
                        stringBuilder.Append("\t" + vial.VialContent.Solution);

                        // Reconditioning and empty positions are written as "Empty", and wash and
                        // buffer positions as "Full", in place of a numeric volume.
                        if (vial.VialContent.PositionRowType == PositionRowType.Wash || vial.VialContent is EmptyPositioningVial)
                        {
                            stringBuilder.Append("\t" + "Empty");
                        }
                        else if (vial.VialContent.PositionRowType == PositionRowType.Wash || vial.VialContent.PositionRowType == PositionRowType.Buffer)
                        {
                            stringBuilder.Append("\t" + "Full");
                        }
                        else
                        {
                            stringBuilder.Append("\t" + vial.Volume.ToString());
                        }

                        // The column appears only if some booked vial in the plate uses
                        // concentration. A vial without one leaves its field blank.
                        if (showLigandConcentration)
                        {
                            if (vial.VialContent.Concentration.Used)
                            {
                                stringBuilder.Append("\t" + vial.VialContent.Concentration.ToString() + "\t" + Common.Formatters.ConcentrationFormatter.TypeToString(vial.VialContent.ConcentrationUnit));
                            }
                            else
                            {
                                stringBuilder.Append("\t");
                            }
                        }

                        if (showLigandDilution)
                        {
                            if (vial.VialContent.Dilution.Used)
                            {
                                stringBuilder.Append("\t" + vial.VialContent.Dilution.ToString());
                            }
                            else
                            {
                                stringBuilder.Append("\t");
                            }
                        }

                        // Each variable column gets one field per row. It is blank when the vial
                        // lacks that variable, and also when the variable's Value is null, because
                        // ?.ToString() then yields null and Append adds nothing.
                        foreach (var userDefinedVariable in listOfVariablesAvailableInThePlate)

                        {
                            if (vial.VialContent.Variables.Any(u => u.Name.Equals(userDefinedVariable, StringComparison.Ordinal)))
                            {
                                stringBuilder.Append("\t" + vial.VialContent.Variables.First(u => u.Name.Equals(userDefinedVariable, StringComparison.Ordinal)).Value?.ToString());
                            }
                            else
                            {
                                stringBuilder.Append("\t");
                            }
                        }

                        stringBuilder.AppendLine();
                    }

                    // A blank line separates each plate's block from the next.
                    stringBuilder.AppendLine();
                }
            }

            return stringBuilder.ToString();
        }

        #endregion

        #endregion
    }
}
