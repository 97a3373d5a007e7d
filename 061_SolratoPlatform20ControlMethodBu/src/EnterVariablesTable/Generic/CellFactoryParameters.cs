/*
 * Carries what a cell factory needs to build one cell: the cycle and channel it belongs to, its
 * GxP state, and the model, registry and callbacks used to find and register its parameter.
 * Factories build a key from a descriptor, get the parameter through GetParameter and pass the new
 * view model to Register. For the row that creates a new cycle, GetParameter returns a
 * CreateCycleParameter instead of reading the model. Instances are immutable, and
 * WithChannelNumber returns a modified copy.
 */
using System;

using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    public sealed class CellFactoryParameters
    {
        public CellFactoryParameters(IParameterModel model, GxpLockFlags gxpState, int cycleId, int channelNumber, ICellRegistry registry, IAssayStepModel assayStepModel, ICycleAdderCallback cycleAdderCallback, bool isCreateNewCycle, bool showEditIndication)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            GxpState = gxpState;
            CycleId = cycleId;
            ChannelNumber = channelNumber;
            Registry = registry ?? throw new ArgumentNullException(nameof(registry));
            AssayStepModel = assayStepModel ?? throw new ArgumentNullException(nameof(assayStepModel));
            CycleAdderCallback = cycleAdderCallback ?? throw new ArgumentNullException(nameof(cycleAdderCallback));
            IsCreateNewCycle = isCreateNewCycle;
            ShowEditIndication = showEditIndication;
        }

        /// <summary>
        /// Copies every other value unchanged. PerCycleCellFactory passes -1 here so the key points
        /// to the per-cycle parameter rather than a channel one.
        /// </summary>
        public CellFactoryParameters WithChannelNumber(int channel)
        {
            return new CellFactoryParameters(Model, GxpState, CycleId, channel, Registry, AssayStepModel, CycleAdderCallback, IsCreateNewCycle, ShowEditIndication);
        }

        /// <summary>
        /// The command's instance ID for cycle-specific parameters,
        /// -1 for others.
        /// </summary>
        public int CycleId { get; }

        /// <summary>
        /// The channel number for channel-specific parameters,
        /// -1 for others
        /// </summary>
        public int ChannelNumber { get; }

        /// <summary>
        /// The currently used parameter repository
        /// </summary>
        private IParameterModel Model { get; }

        public ICellRegistry Registry { get; }

        public IAssayStepModel AssayStepModel { get; }

        public ICycleAdderCallback CycleAdderCallback { get; }

        public bool IsCreateNewCycle { get; }

        public GxpLockFlags GxpState { get; }

        public bool ShowEditIndication { get; }

        /// <summary>
        /// The key combines the descriptor with this cell's CycleId and ChannelNumber, so -1 in
        /// either one selects the parameter that is not tied to a cycle or a channel.
        /// </summary>
        public ParameterKey<T> CreateKey<T>(ParameterDescriptor descriptor)
        {
            return descriptor.CreateParameterKey<T>(CycleId, ChannelNumber);
        }

        /// <summary>
        /// On the new-cycle row the model is not read and defaultValue seeds the
        /// CreateCycleParameter. Otherwise defaultValue is ignored, and a key missing from the
        /// model throws ArgumentException.
        /// </summary>
        public IParameter<T> GetParameter<T>(ParameterKey<T> key, T defaultValue)
        {
            if (IsCreateNewCycle)
                return new CreateCycleParameter<T>(AssayStepModel, CycleAdderCallback, key, defaultValue);

            if (!Model.TryGetParameter(key, out var parameter))
                throw new ArgumentException($"The model does not contain the expected parameter {key}");

            return parameter;
        }

        /// <summary>
        /// Returns the same view model it registers, so factories can register and return it in one
        /// expression.
        /// </summary>
        public IEnterVariablesCellViewModel Register(ParameterKey key, IEnterVariablesCellViewModel viewModel)
        {
            Registry.Register(key, viewModel);
            return viewModel;
        }
    }
}
