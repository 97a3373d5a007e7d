/*
 * Builds the view model for each tool page. CreateInstance switches on the page's tool page type
 * string and casts the page to the matching page class. It then passes the page to that view
 * model's constructor, along with the control software and, where needed, the dialog service,
 * logger, navigation control, notification manager and method template. The four services are
 * taken once in the constructor and shared by every view model this factory creates. Positioning
 * pages also receive the full list of rack definitions, which is rebuilt on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.ToolDriverPresentation.ViewModels;
using Solrato.Platform20.Control.ToolDriverPresentation.ViewModels.Positioning;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.DAL.Entity.Models;
using RackType = Solrato.Platform20.Common.Positioning.RackPositions.RackType;

namespace Solrato.Platform20.Control.ToolDriverPresentation.Factory
{
    public class PageViewModelFactory
    {
        private readonly RackDefinitions _rackDefinitions;
        private readonly IControlSoftware _controlSoftware;
        private readonly IDialogService _dialogService;
        private readonly ILogHandler _logHandler;

        public PageViewModelFactory(RackDefinitions rackDefinitions, IControlSoftware controlSoftware, IDialogService dialogService, ILogHandler logHandler)
        {
            _rackDefinitions = rackDefinitions;
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;
            _logHandler = logHandler;
        }

        /// <summary>
        /// Every rack definition, of any rack type; positioning pages keep the ones their racks support.
        /// </summary>
        public List<RackDefinition> RackDefinitionList =>
            Enum.GetValues(typeof(RackType)).Cast<RackType>().SelectMany(_rackDefinitions.AvailableRackDefinitions).ToList();

        /// <summary>
        /// Creates the view model for a page by its tool page type; run pages with curves get the
        /// curves view model.
        /// </summary>
        public PageBaseViewModel CreateInstance(PageBase page, IMainNavigationControl mainNavigationControl, NotificationManager notificationManager, MethodTemplate methodTemplate)
        {
            // Matching uses the exact, case-sensitive string. A page whose type string does not
            // match its runtime class fails in the cast with InvalidCastException, not in the
            // default branch.
            switch (page.ToolPageType)
            {
                case "RUN":
                    var runPage = (RunPage)page;
                    // Only the run page without curves gets the navigation control and the
                    // notification manager; the curves view model is built without them.
                    return runPage.ShowCurves
                        ? new RunWithCurvesViewModel(runPage, _controlSoftware, _dialogService, _logHandler, methodTemplate)
                        : new RunPageViewModel(runPage, mainNavigationControl, notificationManager, _controlSoftware, _dialogService, _logHandler, methodTemplate);
                case "POSITIONING":
                    // RackDefinitionList is evaluated here, so each positioning page gets a new
                    // list built from every RackType value at the moment the page is created.
                    return new PositioningRunViewModel((PositioningPage)page, RackDefinitionList, _controlSoftware, _dialogService);
                case "OPTIONLIST":
                    return new OptionsPageViewModel((OptionsPage)page, _controlSoftware);
                case "CHECKBOXLIST":
                    return new CheckBoxPageViewModel((CheckBoxPage)page, _controlSoftware);
                case "RADIOBUTTONLIST":
                    return new RadioButtonPageViewModel((RadioButtonPage)page, _controlSoftware);
                case "INSERTCHIP":
                    return new ChipPageViewModel((ChipPage)page, _controlSoftware);
                case "INPUT":
                    return new InputPageViewModel((InputPage)page, _controlSoftware);
                case "UPLOAD":
                    return new UploadPageViewModel((UploadPage)page, _controlSoftware);
                case "TEXT":
                    return new TextPageViewModel((TextPage)page, _controlSoftware);
                default:
                    // Any unmatched string ends up here, including a null type string; the message
                    // names the unmatched type, and the parameter name is given as page.
                    throw new ArgumentException("Unknown tool page type '" + page.ToolPageType + "'.", nameof(page));
            }
        }
    }
}
