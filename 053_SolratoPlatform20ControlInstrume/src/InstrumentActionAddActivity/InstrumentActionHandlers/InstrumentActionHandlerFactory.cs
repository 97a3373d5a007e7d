/*
 * Maps an action type chosen in the add-activity presentation to the handler that performs it. The
 * factory holds the shared services, and each CreateInstrumentActionHandler call builds a new
 * handler that keeps only what its action needs. The caller then runs InitInstrumentAction on that
 * handler. Tool-style actions share the common handler, which starts a procedure from the
 * ToolData. The remaining actions go either to the navigation control or to the control software.
 */
using System;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Notifications;
using Solrato.Platform20.Control.ToolDriverPresentation.ViewModels;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Models;
using Solrato.Platform20.Control.Interfaces.Navigation;
using static Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Models.InstrumentActionAddItem;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers
{
    public class InstrumentActionHandlerFactory
    {
        /// <summary>
        /// Passed only to common handlers, which tolerate a null value through their
        /// null-conditional call.
        /// </summary>
        private readonly ToolDriverManager _toolDriverManager;
        
        /// <summary>
        /// One shared instance is given to every common handler, so starting a desorb tool confirms
        /// the reminder that this same instance tracks.
        /// </summary>
        private readonly NotificationHandler _notificationHandler;
        
        /// <summary>
        /// Given only to the handlers for new and open methods.
        /// </summary>
        private readonly IMainNavigationControl _mainNavigationControl;
        
        /// <summary>
        /// Given to the handlers for chip, temperatures, terminal, dip check, immobilization
        /// checkpoint and interactive run.
        /// </summary>
        private readonly IControlSoftware _controlSoftware;
        
        public InstrumentActionHandlerFactory(
            ToolDriverManager toolDriverManager, 
            NotificationHandler notificationHandler, 
            IMainNavigationControl mainNavigationControl,
            IControlSoftware controlSoftware)
        {
            _toolDriverManager = toolDriverManager;
            _notificationHandler = notificationHandler;
            _mainNavigationControl = mainNavigationControl;
            _controlSoftware = controlSoftware;
        }

        /// <summary>
        /// toolData is read only in the common branch and ignored by the other branches, so it may
        /// be null for those. Every call returns a fresh handler.
        /// </summary>
        public IInstrumentActionHandler CreateInstrumentActionHandler(InstrumentActionAddType actionType, ToolData toolData)
        {
            switch (actionType)
            {
                // These ten values share one handler type, so the procedure that runs is chosen by
                // toolData, not by the action type.
                case InstrumentActionAddType.Tool:
                case InstrumentActionAddType.Desorb:
                case InstrumentActionAddType.SystemCheck:
                case InstrumentActionAddType.Normalize:
                case InstrumentActionAddType.Shutdown:
                case InstrumentActionAddType.ChangeSolution:
                case InstrumentActionAddType.RefreshSolution:
                case InstrumentActionAddType.DesorbAndSanitize:
                case InstrumentActionAddType.Wait:
                case InstrumentActionAddType.BufferConfiguration:
                    return new CommonInstrumentActionHandler(_toolDriverManager, toolData, _notificationHandler);

                case InstrumentActionAddType.MethodNew:
                    return new MethodNewInstrumentActionHandler(_mainNavigationControl);

                case InstrumentActionAddType.MethodOpen:
                    return new MethodOpenInstrumentActionHandler(_mainNavigationControl);

                case InstrumentActionAddType.ChipManagement:
                    return new ChipManagementInstrumentActionHandler(_controlSoftware);

                case InstrumentActionAddType.SetAnalysisTemperature:
                    return new SetAnalysisTemperatureInstrumentActionHandler(_controlSoftware);

                case InstrumentActionAddType.SetTrayTemperature:
                    return new SetTrayTemperatureInstrumentActionHandler(_controlSoftware);

                // The SolratoTerminal value is served by the GETerminal handler.
                case InstrumentActionAddType.SolratoTerminal:
                    return new GETerminalInstrumentActionHandler(_controlSoftware);

                case InstrumentActionAddType.DipCheck:
                    return new DipCheckInstrumentActionHandler(_controlSoftware);

                case InstrumentActionAddType.ImmobilizationCheckpoint:
                    return new ImmobilizationCheckpointInstrumentActionHandler(_controlSoftware);

                case InstrumentActionAddType.InteractiveRun:
                    return new InteractiveRunInstrumentActionHandler(_controlSoftware);

                // Every named enum value has a case above. This branch is reached only by unnamed
                // values, such as (InstrumentActionAddType)6 or an out-of-range cast.
                default:
                    throw new ArgumentException("Invalid action type.", nameof(actionType));
            }
        }
    }
}
