/*
 * Exposes the connected instrument's configuration as a pipeline stage, and derives two cached
 * stages from it: the tool templates and the supported rack definitions. Each derived stage runs a
 * small projection over the configuration, and that projection turns a null configuration into an
 * empty result rather than failing. The class also opens a modal chip information dialog through
 * the injected dialog service.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Instrument.Models;
using Solrato.Platform20.Common.Instrument.ViewModels;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.ApplicationManagement
{
    [Export]
    public class ApplicationManager
    {
        private readonly IDialogService _dialogService;

        [ImportingConstructor]
        public ApplicationManager(IDialogService dialogService, NotificationManager notificationManager, IPipelineStage<FullSystemConfiguration> connectedInstrumentConfiguration)
        {
            _dialogService = dialogService;
            // Only the configuration stage is null-checked; the dialog service is stored as given
            // and the notification manager is not kept.
            ConnectedInstrumentConfiguration = connectedInstrumentConfiguration ?? throw new ArgumentNullException("connectedInstrumentConfiguration");
            // Both derived stages are built from ConnectedInstrumentConfiguration, so the property
            // must be assigned on the line above before these run.
            ConnectedInstrumentTools = PipelineCore.WithCache(ConnectedInstrumentConfiguration.UnaryOperation("load connected instrument tool templates", GetTools));
            ConnectedInstrumentRackDefinitions = PipelineCore.WithCache(ConnectedInstrumentConfiguration.UnaryOperation("get connected instrument rack definitions", GetRackDefinitions));
        }

        public IPipelineStage<FullSystemConfiguration> ConnectedInstrumentConfiguration { get; }

        public IPipelineStage<IEnumerable<ToolData>> ConnectedInstrumentTools { get; }

        /// <summary>
        /// Pulls the current value from the cached stage on every access instead of holding a copy.
        /// </summary>
        public IEnumerable<ToolData> Tools => ConnectedInstrumentTools.GetValue();

        public IPipelineStage<RackDefinitions> ConnectedInstrumentRackDefinitions { get; }

        public void ShowChipOverviewDialog(ChipInfoModel chipInfoModel)
        {
            ChipInfoViewModel dlg = new ChipInfoViewModel(chipInfoModel);
            _dialogService.ShowModalDialog(dlg);
        }

        private IEnumerable<ToolData> GetTools(FullSystemConfiguration config)
        {
            // A null configuration yields an empty tool sequence, so consumers see no tools rather
            // than an exception.
            if (config == null)
            {
                return Enumerable.Empty<ToolData>();
            }

            return config.ToolDefinitions.AllTools;
        }

        private RackDefinitions GetRackDefinitions(FullSystemConfiguration arg)
        {
            if (arg == null)
            {
                // Same rule as GetTools: no configuration gives an empty RackDefinitions instead
                // of null.
                return new RackDefinitions(Enumerable.Empty<RackDefinition>());
            }

            return new RackDefinitions(arg.RackConfiguration.SupportedRackTypes);
        }
    }
}
