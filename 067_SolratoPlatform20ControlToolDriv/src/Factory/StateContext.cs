/*
 * Holds the working state of a tool-driver page sequence: the current page, the rack, needle and
 * command setup, the current run, its run state and the run naming text. ChangePage is the single
 * path between pages. It verifies the current page, builds the experiment method through
 * StateHelper.GenerateExperiment when a positioning page is entered, and starts a curve or
 * no-curve run when a run page is entered. Every generated method first passes the IFC id checks,
 * and a null method stops the transition. Assigning CurrentRunState raises RunStateEventHandler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.MdlGeneration;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.ToolDriver.Services;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ToolDriver.Factory
{
    public class StateContext
    {
        private Run _currentRun;
        private readonly IControlSoftware _controlSoftware;
        private readonly IDialogService _dialogService;

        public List<RackDefinition> RackDefinitionList { get; private set; }
        public MultiNeedle Needles { get; }
        public IInstrumentCommandConfiguration CommandConfiguration { get; }
        public PageBase CurrentPageBase { get; set; }
        public ToolDriverModel ToolDriverModel { get; }
        /// <summary>
        /// Overwritten by every GenerateExperiment call, even one whose IFC check then fails.
        /// </summary>
        public ToolRuntimePredictor RuntimePredictor { get; set; }
        public string RunName { get; set; }
        /// <summary>
        /// Cleared on each page change that passes verification, and filled only when entering a
        /// curve run page that asks for check-box titles.
        /// </summary>
        public string AdditionalRunDescription { get; set; }

        // ReSharper disable once InconsistentNaming
        private RunState _currentRunState;

        public RunState CurrentRunState
        {
            get => _currentRunState;
            // The event fires on every assignment, including one that stores the same state again.
            set
            {
                _currentRunState = value;
                SendRunStateChangedEvent();
            }
        }

        public Run CurrentRun
        {
            get => _currentRun;
            set => _currentRun = value;
        }

        public StateContext(ToolDriverModel toolDriverModel, PageBase currentPageBase,
            List<RackDefinition> rackDefinitionList, MultiNeedle needles,
            IInstrumentCommandConfiguration commandConfiguration, IControlSoftware controlSoftware,
            IDialogService dialogService)
        {
            RackDefinitionList = rackDefinitionList;
            Needles = needles;
            CommandConfiguration = commandConfiguration;
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;
            CurrentPageBase = currentPageBase;
            ToolDriverModel = toolDriverModel;

            // If the start page is a positioning page, its method is built here. A failed IFC
            // check leaves MdlMethod null, so a later move from this page to a run page returns
            // false.
            if (currentPageBase is PositioningPage startPage)
            {
                startPage.MdlMethod = GenerateExperiment(startPage);
            }
        }

        /// <summary>
        /// Returns the helper's method only when the IFC id it reports is accepted by
        /// CheckIfcInputInDatabase; otherwise it returns null after the user has been shown why.
        /// </summary>
        private MdlMethod GenerateExperiment(PageBase usePage)
        {
            var result = StateHelper.GenerateExperiment(ToolDriverModel, usePage, RackDefinitionList, Needles,
                out var runtimePredictor, out var ifcId);
            RuntimePredictor = runtimePredictor;
            if (!CheckIfcInputInDatabase(ifcId)) return null;
            return result;
        }

        /// <summary>
        /// Sets the text form of the buffer position on every variable named
        /// AutomaticBufferSelectorCommand in all sub-methods. If no such variable exists, the
        /// method is left unchanged.
        /// </summary>
        private static void UpdateBufferSelectorVariable(MdlMethod mdlMethod, BufferPosition bufferToUse)
        {
            foreach (var mdlSubMethod in mdlMethod.SubMethods)
            {
                foreach (var variable in mdlSubMethod.Variables)
                {
                    if (variable.Name == "AutomaticBufferSelectorCommand")
                    {
                        variable.Value = bufferToUse.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only after CurrentPageBase has been switched. Every false return leaves the
        /// current page in place, although AdditionalRunDescription, RunName or the next page's
        /// MdlMethod may already have changed.
        /// </summary>
        public bool ChangePage(PageBase nextPageBase, Guid requestId, BufferSelectorOption bufferSelectorOption)
        {
            // A page that fails verification shows its results and blocks the move before any
            // state is touched.
            if (!CurrentPageBase.Verify(out var verificationResults))
            {
                _dialogService.ShowMessageBoxInfo(verificationResults);
                return false;
            }

            AdditionalRunDescription = "";
            if (nextPageBase is PositioningPage nextPositioningPage)
            {
                nextPositioningPage.MdlMethod = GenerateExperiment(nextPageBase);
                // A null method means the IFC check rejected the input, so the positioning page is
                // not entered.
                if (nextPositioningPage.MdlMethod == null) return false;
            }

            if (nextPageBase is RunPage nextRunPage)
            {
                if (nextRunPage.ShowCurves)
                {
                    if (nextRunPage.AddCheckBoxTitlesToRunDescription)
                    {
                        // Walks every check-box page in the page table. For example, two checked
                        // titles "A" and "B" give "A\r\nB\r\n".
                        foreach (var t in ToolDriverModel.PageTable)
                        {
                            foreach (var t2 in t.Value)
                            {
                                if (t2.IsOfType(typeof (CheckBoxPage)))
                                {
                                    foreach (var dilutionCheckBox in ((CheckBoxPage)t2).CheckOptionList.Where(checkBox => checkBox.State))
                                    {
                                        AdditionalRunDescription += dilutionCheckBox.Title + "\r\n";
                                    }
                                }
                            }
                        }
                    }

                    var singlePartSelectionOnRunNameSuffix = "";
                    if (ToolDriverModel.IncludeSinglePartSelectionInFileName)
                    {
                        // While counting, the suffix keeps the last checked title seen. Exactly
                        // one checked title "X" gives the suffix "X ", so the name becomes "Name X
                        // <date> <time>". Zero or several checked titles give an empty suffix.
                        var numberOfSelectedParts = 0;
                        foreach (var t in ToolDriverModel.PageTable)
                        {
                            foreach (var t2 in t.Value)
                            {
                                if (t2.IsOfType(typeof (CheckBoxPage)))
                                {
                                    foreach (var dilutionCheckBox in ((CheckBoxPage)t2).CheckOptionList.Where(checkBox => checkBox.State))
                                    {
                                        numberOfSelectedParts++;
                                        singlePartSelectionOnRunNameSuffix = dilutionCheckBox.Title;
                                    }
                                }
                            }
                        }
                        if (numberOfSelectedParts == 1)
                        {
                            singlePartSelectionOnRunNameSuffix += " ";
                        }
                        else
                        {
                            singlePartSelectionOnRunNameSuffix = "";
                        }
                    }

                    // Uses the local clock and the current culture's short date and long time
                    // formats.
                    RunName = ToolDriverModel.Name + " " + singlePartSelectionOnRunNameSuffix + DateTime.Now.ToShortDateString() + " " +
                              DateTime.Now.ToLongTimeString();


                    MdlMethod mdlMethod;
                    var loadingTrayNumber = 0;
                    // Coming from a non-positioning page, the method is generated for the run page
                    // itself and the loading tray stays 0. Coming from a positioning page, the
                    // method built on entering that page is reused along with its tray position.
                    if (CurrentPageBase is not PositioningPage currentPositionPage)
                    {
                        mdlMethod = GenerateExperiment(nextPageBase);
                        if (mdlMethod == null) return false;
                    }
                    else
                    {
                        mdlMethod = currentPositionPage.MdlMethod;
                        if (mdlMethod == null) return false;
                        loadingTrayNumber = currentPositionPage.TrayPosition;
                    }

                    // Done before GenerateMethod so that the generated method carries the run
                    // page's buffer position.
                    UpdateBufferSelectorVariable(mdlMethod, nextRunPage.RuntimePredictor.UseBufferPosition);

                    // The buffer selector option is passed to GenerateMethod as its integer value.
                    // The run page records the outcome in RunResultType, which is checked next.
                    nextRunPage.StartCurveRun(mdlMethod.GenerateMethod((int) bufferSelectorOption), loadingTrayNumber, this, requestId, nextRunPage.AllowStartWithoutChip);
                
                    if (nextRunPage.RunResultType != InstrumentActivityRequestResult.ResultType.Success)
                    {
                        return false;
                    }
                }
                else
                {
                    // Same method choice as the curve branch, but without a tray number or a run
                    // name.
                    MdlMethod mdlMethod;
                    if (CurrentPageBase is not PositioningPage currentPositionPage)
                    {
                        mdlMethod = GenerateExperiment(nextRunPage);
                        if (mdlMethod == null) return false;
                    }
                    else
                    {
                        mdlMethod = currentPositionPage.MdlMethod;
                        if (mdlMethod == null) return false;
                    }

                    UpdateBufferSelectorVariable(mdlMethod, nextRunPage.RuntimePredictor.UseBufferPosition);
                    nextRunPage.StartNoCurveRun(mdlMethod.GenerateMethod((int) bufferSelectorOption), this, requestId, nextRunPage.AllowStartWithoutChip);

                    if (nextRunPage.RunResultType != InstrumentActivityRequestResult.ResultType.Success)
                    {
                        return false;
                    }
                }
            }

            // Pages that are neither positioning nor run pages get here directly once verification
            // has passed.
            CurrentPageBase = nextPageBase;
            return true;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        private bool CheckIfcInputInDatabase(string ifcId)
        {
            // A null or empty IFC id skips every check and is accepted.
            if (!string.IsNullOrEmpty(ifcId))
            {
                var controlSoftwareInstance = _controlSoftware;
                // Checks run in order: use on another instrument rejects at once. An existing id
                // asks whether to reuse it, and No rejects. An accepted reuse is still rejected if
                // the stored IFC has another type. An unknown id passes.
                if (controlSoftwareInstance.Instrument.IsIfcUsedInOtherInstrument(ifcId))
                {
                    _dialogService.ShowMessageBoxInfo("The IFC id " + ifcId + " is used by another instrument. Please check your input.");
                    return false;
                }
                if (controlSoftwareInstance.Instrument.IsIfcExistingInDatabase(ifcId))
                {
                    if (_dialogService.ShowMessageBoxYesNo("The IFC id " + ifcId + " already exists in the database. Do you want to reuse the IFC?") == DialogResponse.No)
                    {
                        return false;
                    }
                    if (controlSoftwareInstance.Instrument.IsExistingIfcInDatabaseOfADifferentIfcType(ifcId))
                    {
                        _dialogService.ShowMessageBoxInfo("The IFC id " + ifcId + " is used as an IFC with another IFC type. Please check your input.");
                        return false;
                    }
                }
            }
            return true;
        }

        public event EventHandler RunStateEventHandler;
        private void SendRunStateChangedEvent()
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handler0 = RunStateEventHandler;
            handler0?.Invoke(this, new EventArgs());
        }
    }
}
