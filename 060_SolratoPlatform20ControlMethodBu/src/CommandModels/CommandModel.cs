/*
 * Wraps one command of an assay step in a method as the model the method builder works with. It
 * exposes sub-models for custom variables, flow path, positioning group, concentration unit and
 * variable changes, plus members that build value-change reactions. The constructor derives a
 * composite identifier from the step, the command and its first child, then creates each sub-model
 * around the same command data object, so edits through any of them land on that shared command.
 * Children are wrapped on demand with the same parameter model, method, step and retriever, and
 * reaction members build fresh objects on every access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public sealed class CommandModel : ICommandModel, IPredipAndMixValueChange
    {
        private readonly IFullParameterModel _parameterModel;
        private readonly Method _method;
        private readonly AssayStep _assayStep;
        private readonly BaseCommand _commandDataModel;
        private readonly IPositioningGroupRetriever _positioningGroupRetriever;
        private static HashSet<CommandType> CommandsSupportingMix { get; } = new HashSet<CommandType>{ CommandType.Wash};

        public CommandModel(IFullParameterModel parameterModel, 
            Method method,
            AssayStep assayStep,
            BaseCommand commandDataModel,
            IPositioningGroupRetriever positioningGroupRetriever)
        {
            // A command without children gets Guid.Empty as the child part, so identifiers of
            // childless commands differ only by step and command ids.
            var firstChild = commandDataModel.ChildCommands.FirstOrDefault();
            Guid firstChildUniqueId = firstChild == null? Guid.Empty : firstChild.UniqueId;
            CommandIdentifier = new CommandIdentifier(assayStep.TransientUniqueId, commandDataModel.UniqueId, firstChildUniqueId);
            _parameterModel = parameterModel;
            _method = method ?? throw new ArgumentNullException(nameof(method));
            _assayStep = assayStep ?? throw new ArgumentNullException(nameof(assayStep));
            _commandDataModel = commandDataModel ?? throw new ArgumentNullException(nameof(commandDataModel));
            _positioningGroupRetriever = positioningGroupRetriever ?? throw new ArgumentNullException(nameof(positioningGroupRetriever));
            // Built from CommandIdentifier, so it has to come after the identifier is set.
            ParameterContext = new CommandParameterContext(parameterModel, CommandIdentifier);
            CommandType = commandDataModel.CommandType;
            CustomVariables = new CustomVariablesModel(commandDataModel);
            FlowPath = new FlowPathModel(commandDataModel);
            // The lambda reads cmd.PositioningGroup on each access, so later reassignments of the
            // command's group, such as those by VariableChangedModel, show up without rebuilding
            // this model.
            PositioningGroup = new PositioningGroupModel(commandDataModel, cmd => cmd.PositioningGroup);

            PositioningGroups = new CommandPositioningGroupModel(method, assayStep, commandDataModel, positioningGroupRetriever);
            // The row type is fixed to Injection for every command type.
            VariableChanged = new VariableChangedModel(method, assayStep, commandDataModel, PositionRowType.Injection, positioningGroupRetriever);
            ConcentrationUnitProvider = new ConcentrationUnitProvider(method, commandDataModel.CommandType);
        }

        /// <summary>
        /// Builds a new wrapper on every call around the child at that index, passing on this
        /// command's parameter model, method, step and retriever.
        /// </summary>
        public ICommandModel GetChild(int childIndex) => new CommandModel(_parameterModel, _method, _assayStep, _commandDataModel.ChildCommands[childIndex], _positioningGroupRetriever);

        public CommandType CommandType { get; }
        public ICustomVariablesModel CustomVariables { get; }
        public IFlowPathModel FlowPath { get; }
        public IPositioningGroupModel PositioningGroup { get; }
        public IVariableChangedModel VariableChanged { get; }
        public IConcentrationUnitProvider ConcentrationUnitProvider { get; }
        /// <summary>
        /// Each access creates a new IsMixModel and MethodRefresher; the parameter model serves as
        /// the refresher's IParameterModelUpdater.
        /// </summary>
        public IValueChangeReaction<bool> IsMixChange => new IsMixModel(_commandDataModel, PositioningGroups, new MethodRefresher(_method, _parameterModel), _method);
        public IValueChangeReaction<bool> PredipChange(PositionGroupType predipType) => new ChangeUsePredipModel(_commandDataModel, PositioningGroups, predipType, new MethodRefresher(_method, _parameterModel));
        public IValueChangeReaction<bool> ClearSolutionsInCycle(PositionRowType rowType) => new ClearSolutionsInCycles(_method, _commandDataModel, rowType);

        public CommandIdentifier CommandIdentifier { get; }
        public IParameterContext ParameterContext { get; }

        private IPositioningGroups PositioningGroups { get; }
    }
}
