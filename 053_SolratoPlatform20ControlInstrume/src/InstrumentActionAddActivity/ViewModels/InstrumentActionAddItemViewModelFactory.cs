/*
 * Builds the view models for the entries of the add-activity tool box. A tool definition goes
 * through CreateToolInstrumentActionAddItemViewModel, which maps its id to an action type through
 * a fixed switch and takes the name, description, list order and icon from the tool data. Built-in
 * entries go through the public overload with explicit values and no tool data. Both paths end in
 * the private overload, which asks the handler factory for a handler and wraps model, handler and
 * the shared dependencies into one item view model. The factory keeps no state beyond the three
 * dependencies given at construction.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.ViewModels
{
    /// <summary>
    /// Creates instances of <see cref="InstrumentActionAddItemViewModel"/>.
    /// </summary>
    public class InstrumentActionAddItemViewModelFactory
    {
        /// <summary>
        /// Every item view model built here shares this handler factory, control software and
        /// dialog service.
        /// </summary>
        private readonly InstrumentActionHandlerFactory _instrumentActionHandlerFactory;
        private readonly IControlSoftware _controlSoftware;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Creates an instance of <see cref="InstrumentActionAddItemViewModelFactory"/>.
        /// </summary>
        /// <param name="instrumentActionHandlerFactory"></param>
        /// <param name="controlSoftware"></param>
        /// <param name="dialogService"></param>
        public InstrumentActionAddItemViewModelFactory(InstrumentActionHandlerFactory instrumentActionHandlerFactory,
            IControlSoftware controlSoftware,
            IDialogService dialogService)
        {
            _instrumentActionHandlerFactory = instrumentActionHandlerFactory;
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;
        }

        /// <summary>
        /// Creates an instance of <see cref="InstrumentActionAddItemViewModel"/> that supports <see cref="ToolData"/>.
        /// </summary>
        /// <param name="toolData"></param>
        /// <returns></returns>
        public InstrumentActionAddItemViewModel CreateToolInstrumentActionAddItemViewModel(ToolData toolData)
        {
            // The tool id alone decides the action type: "SystemCheck114" gives SystemCheck, and
            // an id not listed in the switch gives the generic Tool type.
            var type = GetInstrumentActionType(toolData.Id);
            // The tool data is kept on the model so the private overload can hand it, through
            // model.ToolData, to the handler factory.
            var model = new InstrumentActionAddItem(type, toolData.ToolInformationData.Name, toolData.ToolInformationData.Description, toolData);
            // CategoryListOrder becomes the item priority, which the add-activity view model later
            // sorts on within each category list.
            return CreateInstrumentActionAddItemViewModel(type, model, toolData.ToolPresentationData.CategoryListOrder, toolData.ToolPresentationData.Icon);
        }

        /// <summary>
        /// Creates an instance of <see cref="InstrumentActionAddItemViewModel"/>.
        /// </summary>
        /// <param name="actionType">The type.</param>
        /// <param name="actionName">The display name of the instrument action.</param>
        /// <param name="purpose">The description of the instrument action.</param>
        /// <param name="priority">The priority of the instrument action within a category list.</param>
        /// <param name="icon">The action icon.</param>
        /// <returns>An instance of <see cref="InstrumentActionAddItemViewModel"/>.</returns>
        public InstrumentActionAddItemViewModel CreateInstrumentActionAddItemViewModel(InstrumentActionAddItem.InstrumentActionAddType actionType, string actionName, string purpose, int priority, string icon)
        {
            // These entries are not backed by a tool definition, so the model has no tool data and
            // the handler factory receives null for it.
            var model = new InstrumentActionAddItem(actionType, actionName, purpose, null);
            return CreateInstrumentActionAddItemViewModel(actionType, model, priority, icon);
        }

        private InstrumentActionAddItemViewModel CreateInstrumentActionAddItemViewModel(InstrumentActionAddItem.InstrumentActionAddType actionType, InstrumentActionAddItem model, int priority, string icon)
        {
            // The handler is chosen from the action type and, for tool entries only, the tool data
            // carried on the model.
            var instrumentActionHandler = _instrumentActionHandlerFactory.CreateInstrumentActionHandler(actionType, model.ToolData);
            return new InstrumentActionAddItemViewModel(model, _controlSoftware, priority, instrumentActionHandler, _dialogService, icon);
        }

        /// <summary>
        /// Maps known tool ids to dedicated action types; the string switch compares ordinally and
        /// is case-sensitive.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is just a simple switch statement.")]
        private static InstrumentActionAddItem.InstrumentActionAddType GetInstrumentActionType(string toolId)
        {
            switch (toolId)
            {
                case "Desorb112":
                    return InstrumentActionAddItem.InstrumentActionAddType.Desorb;
                case "Sanitize112":
                    return InstrumentActionAddItem.InstrumentActionAddType.DesorbAndSanitize;
                // Both of these ids map to the same SystemCheck type.
                case "SystemCheck112":
                case "SystemCheck114":
                    return InstrumentActionAddItem.InstrumentActionAddType.SystemCheck;
                case "Shutdown112":
                    return InstrumentActionAddItem.InstrumentActionAddType.Shutdown;
                case "Normalize":
                    return InstrumentActionAddItem.InstrumentActionAddType.Normalize;
                case "GETerminal":
                    return InstrumentActionAddItem.InstrumentActionAddType.SolratoTerminal;
                case "DipCheck":
                    return InstrumentActionAddItem.InstrumentActionAddType.DipCheck;
                case "ChangeAll112":
                    return InstrumentActionAddItem.InstrumentActionAddType.ChangeSolution;
                case "Refresh112":
                    return InstrumentActionAddItem.InstrumentActionAddType.RefreshSolution;
                case "BufferConfig":
                    return InstrumentActionAddItem.InstrumentActionAddType.BufferConfiguration;
                case "Wait":
                    return InstrumentActionAddItem.InstrumentActionAddType.Wait;

                // Any id not matched above, including null, falls through to the generic Tool
                // type.
                default:
                    return InstrumentActionAddItem.InstrumentActionAddType.Tool;
            }
        }
    }
}
