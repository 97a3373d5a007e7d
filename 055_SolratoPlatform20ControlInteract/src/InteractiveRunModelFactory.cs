/*
 * Builds an InteractiveRunModel from a method and its instrument configuration. It first creates a
 * parameter model, a positioning handler and a command factory, then passes them into the model.
 * In read-only mode the command queue and the InteractiveRunMdlGeneration stay null, and the model
 * receives those nulls. Otherwise both are created, and the queue is built around the same
 * parameter model and positioning handler.
 */
using System.Windows.Threading;

using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.Positioning;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
	public class InteractiveRunModelFactory
	{
		public static InteractiveRunModel Create(
			Method method,
			MethodBuilderConfiguration configuration,
			InstrumentCapabilities capabilities,
			InteractiveRunInstrumentCallRouter instrumentCallRouter,
			RackDefinitions rackDefinitions,
			IInjectionStopper injectionStopper,
			IRunMethodTemplateProvider runMethodTemplateProvider,
			IDialogService dialogService,
			NotificationManager notificationManager,
			bool isReadOnly)
		{
			// The parameter model gets an empty name and a NullControlsHandler, so control-type
			// queries always answer None here.
			var parameterModel = new ParameterModel(string.Empty, method, configuration.MethodBuilderInstrumentConfiguration.CommandParameterDefiner, new NullControlsHandler());
			// The same positioning handler and parameter model instances go to both the command
			// queue and the model, so both see one shared view of the method.
			var positioningHandler =
				new PositioningHandler(method, dialogService, new InteractiveRunPositioner(capabilities.Needles), capabilities.Needles, configuration.MethodBuilderInstrumentConfiguration.VolumeCalculator, configuration.MethodBuilderInstrumentConfiguration.MethodBuilderSeriesFinder);
			var commandFactory = new InteractiveRunCommandFactory(configuration.MethodBuilderInstrumentConfiguration.CommandFactories.MethodBuilderConfiguration);

			InteractiveRunCommandQueue interactiveRunCommandQueue = null;
			InteractiveRunMdlGeneration interactiveRunMdlGeneration = null;
			if (!isReadOnly)
			{
				interactiveRunCommandQueue = new InteractiveRunCommandQueue(method, parameterModel, positioningHandler, commandFactory, capabilities.Needles);
				interactiveRunMdlGeneration = new InteractiveRunMdlGeneration(configuration.MethodBuilderInstrumentConfiguration.InteractiveRunMdlGenerator);
			}

			// Dispatcher.CurrentDispatcher returns the dispatcher of the thread that calls Create
			// and creates one if that thread has none, so the model is bound to the calling
			// thread.
			var model = new InteractiveRunModel(method, configuration, capabilities, instrumentCallRouter, rackDefinitions, injectionStopper, parameterModel, positioningHandler, interactiveRunCommandQueue, interactiveRunMdlGeneration, runMethodTemplateProvider, dialogService, notificationManager, Dispatcher.CurrentDispatcher, isReadOnly);

			return model;
		}
	}
}
