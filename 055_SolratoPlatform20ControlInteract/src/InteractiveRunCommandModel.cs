/*
 * Builds the per-command model that an interactive run edits: parameter contexts and model
 * factories for the command, its cycle-0 table and its first inject channel, local copies of the
 * hotel trays, and a validation router. Validation merges the run model's errors for this command
 * with Solution and SolutionAndControl parameters that are re-validated by allow-empty validators.
 * It then adds a vial volume check when the command has a position row. Position and volume
 * lookups read the first cycle run of the current assay step, the command's first position row and
 * channel 0 of that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.InteractiveRunBusiness.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
    public sealed class InteractiveRunCommandModel : IDisposable
    {
        /// <summary>
        /// Shared run state that supplies the parameter model, method, cycle positioner, current
        /// assay step, configuration and dialog service.
        /// </summary>
        private readonly InteractiveRunModel _interactiveRunModel;

        public IParametersValidationRouter ValidationRouter => Router;
        private ParametersValidationRouter Router { get; }
        public InteractiveRunPositioningHandler PositioningHandler { get; }
        public List<PositioningTray> LocalTrays { get; }
        public IParameterContext CommandParameters { get; }
        public IParameterContext InjectFirstChannelParameters { get; }
        public CycleParameterContext TableParameters { get; }
        public ParameterModelsFactory CommandParameterModels { get; }
        public ParameterModelsFactory TableParameterModels { get; }
        public ParameterModelsFactory InjectFirstChannelModels { get; }
        public IFlowPathModel FlowPathModel { get; }
        public IConcentrationUnitProvider ConcentrationUnitProvider { get; }
        public CommandIdentifier CommandIdentifier { get; }
        public IEnumerable<ChannelSelection> Channels { get; }
        public Guid CommandUniqueId { get; }
        public CommandType CommandType { get; }
        public InjectRowIdentifier InjectRow { get; }

        public InteractiveRunCommandModel(
            IParameterModel parameterModel,
            CommandIdentifier commandIdentifier,
            CommandType commandType,
            IEnumerable<ChannelSelection> channels,
            IFlowPathModel flowPathModel,
            InteractiveRunModel interactiveRunModel)
        {
            CommandType = commandType;
            _interactiveRunModel = interactiveRunModel;
            if (parameterModel is null) throw new ArgumentNullException(nameof(parameterModel));

            CommandIdentifier = commandIdentifier;
            FlowPathModel = flowPathModel;
            // Copies the channels once so the sequence is not enumerated again later, and a null
            // argument throws.
            var channelsList = channels?.ToList();
            Channels = channelsList ?? throw new ArgumentNullException(nameof(channels));
            // This Command guid is the key used to filter parameter keys and to find the command's
            // cycle data.
            CommandUniqueId = commandIdentifier.Command;
            Router = new ParametersValidationRouter(parameterModel);

            // One max-length provider is shared by all three factories.
            var parameterMaxLengthProvider = new ParameterMaxLengthProvider();
            var commandParameterContext = new CommandParameterContext(parameterModel, commandIdentifier);
            CommandParameterModels = new ParameterModelsFactory(commandParameterContext, parameterMaxLengthProvider);
            
            // Table and first-inject-channel parameters are both read from cycle 0, and the inject
            // channel is numbered 1. The inject row is the one the command's definition (044)
            // declares its position on; a command without a position (eject tray) has none.
            InjectRow = parameterModel.GetParameterKeys(key => key.Command == CommandUniqueId && key.Identifier == ParameterIds.Position)
                .Select(key => key.Inject).FirstOrDefault();
            var cycleContext = commandParameterContext.CycleContext(0);
            // When no Position key matches, FirstOrDefault yields the default InjectRowIdentifier,
            // and the channel context is built from that value.
            var injectFirstChannelContext = cycleContext.ChannelContext(InjectRow, 1);
            TableParameterModels = new ParameterModelsFactory(cycleContext, parameterMaxLengthProvider);
            InjectFirstChannelModels = new ParameterModelsFactory(injectFirstChannelContext, parameterMaxLengthProvider);

            ConcentrationUnitProvider = new ConcentrationUnitProvider(_interactiveRunModel.Method, commandType);

            CommandParameters = commandParameterContext;
            TableParameters = cycleContext;
            InjectFirstChannelParameters = injectFirstChannelContext;
            LocalTrays = new List<PositioningTray>();

            // Each hotel tray is copied into a PositioningTray of new Rack objects built from the
            // same rack definitions, so positioning here works on separate rack instances.
            foreach (var tray in interactiveRunModel.Method.Hotel.Trays)
            {
                LocalTrays.Add(new PositioningTray(new List<Rack>(tray.Select(rack => new Rack(rack.RackDefinition)))));
            }
            // Built last, after every other property is assigned, because the handler receives
            // this model itself along with the local trays.
            PositioningHandler = new InteractiveRunPositioningHandler(
                this,
                LocalTrays,
                interactiveRunModel.Method,
                interactiveRunModel.MethodBuilderConfiguration.SystemConfiguration.Capabilities.Needles,
                interactiveRunModel.MethodBuilderConfiguration.MethodBuilderInstrumentConfiguration.VolumeCalculator,
                interactiveRunModel.DialogService);
        }

        public IEnumerable<ValidationError> GetValidationErrors()
        {
            // Materialised so the key query runs once, even though both solution queries below
            // enumerate it.
            var myKeys = _interactiveRunModel.ParameterModel.GetParameterKeys(
                    key => key.Command == CommandUniqueId)
                .ToList();

            var solutionErrors = myKeys
                .Where(key => key.ParameterType == typeof(Solution))
                .Select(key =>
                {
                    // A key that cannot be read yields null, which the next Select turns into an
                    // ArgumentNullException. Every listed Solution key must therefore resolve.
                    if (_interactiveRunModel.ParameterModel.TryGetParameter(key.AsTypedKey<Solution>(), out var p))
                    {
                        return p;
                    }

                    return null;
                })
                .Select(p =>
                {
                    // Validates the solution with SolutionAllowEmptyValidator instead of reporting
                    // errors through the model's own validation.
                    return (p ?? throw new ArgumentNullException(nameof(p))).WithNewValidation(SolutionAllowEmptyValidator.Instance);
                })
                .SelectMany(p => p.Validate());

            var solutionAndControlErrors = myKeys
                .Where(key => key.ParameterType == typeof(SolutionAndControl))
                .Select(key =>
                {
                    if (_interactiveRunModel.ParameterModel.TryGetParameter(key.AsTypedKey<SolutionAndControl>(), out var p))
                    {
                        return p;
                    }

                    return null;
                })
                .Select(p =>
                {
                    // Same handling as for Solution, using the SolutionAndControl allow-empty
                    // validator.
                    return (p ?? throw new ArgumentNullException(nameof(p))).WithNewValidation(SolutionAndControlAllowEmptyValidator.Instance);
                })
                .SelectMany(p => p.Validate());

            // Solution and SolutionAndControl keys are excluded here because the queries above
            // already validate them.
            var myErrors = _interactiveRunModel.ParameterModel.GetValidationErrors(key =>
                           key.Command == CommandUniqueId
                           && key.ParameterType != typeof(Solution)
                           && key.ParameterType != typeof(SolutionAndControl));

            // The queries above are lazy and all run here. Errors come out in this order:
            // solution, then solution-and-control, then all others.
            var result = solutionErrors
                .Concat(solutionAndControlErrors)
                .Concat(myErrors)
                .ToList();

            // Example: a vial with MinVolume 50 and a required volume of 180 gives 230. Against a
            // MaxVolume of 200 this adds the error. When no hotel position is set, both values are
            // 0 and no error is added.
            if (HasPositioning())
            {
                var volume = GetVolume();
                var vialMaxVolume = GetVialMaxVolume();

                if (volume > vialMaxVolume)
                {
                    result.Add(new ValidationError("Volume is to large for selected position"));
                }
            }

            return result;
        }

        public void SetNewPosition()
        {
            // Unlocks the row and clears channel 0's solution position before repositioning, so
            // the cycle positioner and the positioning run can choose a fresh default slot.
            var commandPositionRow = GetCommandPositionRow();
            commandPositionRow.PositionLocked = false;
            commandPositionRow.Channels[0].SolutionPosition = null;
            var defaultPosition = _interactiveRunModel.CyclePositioner.GetDefaultPosition(CommandUniqueId);
            _interactiveRunModel.CyclePositioner.Reposition(CommandUniqueId, defaultPosition);
            PositioningHandler.RunPositioning(false, false);
        }

        public bool HasPositioning()
        {
            // Returns false instead of throwing when there is no cycle run, no cycle data for this
            // command, or no position rows.
            return _interactiveRunModel.CurrentCycleAssayStep.CycleRunCollection.FirstOrDefault()?.CycleDataRow
                .CommandCycleDataList.FirstOrDefault(c => c.Command.UniqueId == CommandUniqueId)
                ?.PositionRows.Any() ?? false;
        }
    
        /// <summary>
        /// Uses First, so it throws when there is no cycle run or no cycle data for this command.
        /// It returns null when the command has no position rows. GetValidationErrors calls
        /// HasPositioning first to avoid the throw.
        /// </summary>
        public ICommandPositionRow GetCommandPositionRow()
        {
            var commandCycleData1 =_interactiveRunModel.CurrentCycleAssayStep.CycleRunCollection.First()
                .CycleDataRow.CommandCycleDataList.First(c => c.Command.UniqueId == CommandUniqueId);
            return commandCycleData1.PositionRows.FirstOrDefault();
        }

        public int GetVolume()
        {
            var commandPositionRow = GetCommandPositionRow();
            // A missing row or missing hotel position counts as zero volume.
            if (commandPositionRow == null || commandPositionRow.Channels[0].SolutionPosition?.HotelPosition == null)
            {
                return 0;
            }

            // Searches the total command cycle list with the same Command guid to build the volume
            // calculation parameters.
            var commandCycleData1 = _interactiveRunModel.CurrentCycleAssayStep.CycleRunCollection.First().CycleDataRow
                .TotalCommandCycleDataList().First(item => item.Command.UniqueId == this.CommandIdentifier.Command);
            var injectPosition = commandPositionRow.Channels[0].SolutionPosition;
            var positioningRow = commandPositionRow.Channels[0].Command.CreatePositioningRow(_interactiveRunModel.Method,
                new CommandVolumeCalculationParameters(commandCycleData1, commandPositionRow),
                _interactiveRunModel.MethodBuilderConfiguration.MethodBuilderInstrumentConfiguration.VolumeCalculator);
            var tray = LocalTrays[injectPosition.HotelPosition.TrayIndex];
            // The rack is looked up with RackIndex + 1, so rack index 0 reads entry 1 of the tray.
            var rack = tray.RackAtPosition[injectPosition.HotelPosition.RackIndex + 1];
            // A fresh Rack from the definition supplies the vial's dead volume. The cast truncates
            // the computed volume, so MinVolume 50 plus a volume of 120.7 gives 170.
            var dead = new Rack(rack.RackDefinition).GetVial(injectPosition.HotelPosition.Position).MinVolume;
            var vialVolume = dead + (int) positioningRow.Volume.DoubleValue;
            return vialVolume;
        }

        public int GetVialMaxVolume()
        {
            var commandPositionRow = GetCommandPositionRow();
            if (commandPositionRow == null || commandPositionRow.Channels[0].SolutionPosition?.HotelPosition == null)
            {
                return 0;
            }

            var injectPosition = commandPositionRow.Channels[0].SolutionPosition;
            var tray = LocalTrays[injectPosition.HotelPosition.TrayIndex];
            var rack = tray.RackAtPosition[injectPosition.HotelPosition.RackIndex + 1];
            // Uses the same tray and rack lookup as GetVolume, so both values describe the same
            // vial.
            return new Rack(rack.RackDefinition).GetVial(injectPosition.HotelPosition.Position).MaxVolume;
        }

        public void Dispose()
        {
            // Only the validation router is released here.
            ValidationRouter.Dispose();
        }
    }
}
