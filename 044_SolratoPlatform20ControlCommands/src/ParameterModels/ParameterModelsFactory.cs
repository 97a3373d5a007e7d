/*
 * Builds parameter models for one parameter context, pairing each parameter fetched by id with its
 * maximum length from the length provider. Factories scoped to a channel of an inject row, or to a
 * child command, are made by casting the current context to the matching concrete type and
 * wrapping the narrowed context with the same length provider. The solution creators come in a
 * strict form and an allowing-empty form that passes the parameter through a different validator
 * before wrapping it.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.ParameterModels
{
    using Framework.Parameters;
    using System;

    public sealed class ParameterModelsFactory
    {
        private readonly IParameterContext _parameterRetriever;
        private readonly IParameterMaxLengthProvider _maxLengthProvider;

        public ParameterModelsFactory(IParameterContext parameterRetriever, IParameterMaxLengthProvider maxLengthProvider)
        {
            this._parameterRetriever = parameterRetriever;
            this._maxLengthProvider = maxLengthProvider;
        }

        /// <summary>
        /// Works only when this factory's context is a CycleParameterContext; any other context
        /// type, or null, fails the as-cast and throws InvalidOperationException.
        /// </summary>
        public ParameterModelsFactory ForInjectAndChannel(InjectRowIdentifier injectRow, int channel)
        {
            var cycleRetriever = this._parameterRetriever as CycleParameterContext;

            if (cycleRetriever != null)
            {
                return new ParameterModelsFactory(cycleRetriever.ChannelContext(injectRow, channel), this._maxLengthProvider);
            }

            throw new InvalidOperationException("Cannot retrieve the desired parameter model factory");
        }

        /// <summary>
        /// Same pattern as ForInjectAndChannel, but it requires a CommandParameterContext; the new
        /// factory shares this one's length provider.
        /// </summary>
        public ParameterModelsFactory ForChild(Guid childId)
        {
            var commandRetriever = this._parameterRetriever as CommandParameterContext;

            if (commandRetriever != null)
            {
                return new ParameterModelsFactory(commandRetriever.ChildContext(childId), this._maxLengthProvider);
            }

            throw new InvalidOperationException("Cannot retrieve the desired parameter model factory");
        }

        public StringParameterModel CreateStringParameter(string parameterId)
        {
            var parameter = this._parameterRetriever.GetParameter<string>(parameterId);
            // Every id passed to a creator that looks up a length must also be in the length
            // provider's table, or the lookup throws and no model is returned.
            int maxLength = this._maxLengthProvider.GetMaxLength(parameterId);

            return new StringParameterModel(parameter, maxLength);
        }

        public IntegerParameterModel CreateIntegerParameter(string parameterId)
        {
            // Integer and double models are fetched as string parameters, so the numeric kind
            // lives only in the model class.
            var integerParameter = this._parameterRetriever.GetParameter<string>(parameterId);
            int maxLength = this._maxLengthProvider.GetMaxLength(parameterId);

            return new IntegerParameterModel(integerParameter, maxLength);
        }

        public DoubleParameterModel CreateDoubleParameter(string parameterId)
        {
            var doubleParameter = this._parameterRetriever.GetParameter<string>(parameterId);
            int maxLength = this._maxLengthProvider.GetMaxLength(parameterId);

            return new DoubleParameterModel(doubleParameter, maxLength);
        }

        public SolutionAndControlParameterModel CreateSolutionAndControlParameterAllowingEmpty(string parameterId)
        {
            // The retrieved parameter goes through WithNewValidation with the allow-empty
            // validator, and the model wraps that result rather than the parameter as retrieved;
            // the strict creator below wraps the retrieved parameter directly.
            var solutionParameter = this._parameterRetriever.GetParameter<SolutionAndControl>(parameterId).WithNewValidation(
                SolutionAndControlAllowEmptyValidator.Instance);
            int maxLength = this._maxLengthProvider.GetMaxLength(parameterId);

            return new SolutionAndControlParameterModel(solutionParameter, maxLength);
        }

        public SolutionAndControlParameterModel CreateSolutionAndControlParameter(string parameterId)
        {
            var solutionParameter = this._parameterRetriever.GetParameter<SolutionAndControl>(parameterId);
            int maxLength = this._maxLengthProvider.GetMaxLength(parameterId);

            return new SolutionAndControlParameterModel(solutionParameter, maxLength);
        }

        public SolutionParameterModel CreateSolutionParameterAllowingEmpty(string parameterId)
        {
            var solutionParameter = this._parameterRetriever.GetParameter<Solution>(parameterId).WithNewValidation(SolutionAllowEmptyValidator.Instance);
            int maxLength = this._maxLengthProvider.GetMaxLength(parameterId);

            return new SolutionParameterModel(solutionParameter, maxLength);
        }

        public SolutionParameterModel CreateSolutionParameter(string parameterId)
        {
            var solutionParameter = this._parameterRetriever.GetParameter<Solution>(parameterId);
            int maxLength = this._maxLengthProvider.GetMaxLength(parameterId);

            return new SolutionParameterModel(solutionParameter, maxLength);
        }

        /// <summary>
        /// This overload skips the length provider, so it works for ids absent from the length
        /// table and uses the caller's maxLength as given.
        /// </summary>
        public SolutionParameterModel CreateSolutionParameter(string parameterId, int maxLength)
        {
            var solutionParameter = this._parameterRetriever.GetParameter<Solution>(parameterId);

            return new SolutionParameterModel(solutionParameter, maxLength);
        }

        /// <summary>
        /// No length lookup is made for booleans, so boolean ids need no entry in the length table.
        /// </summary>
        public BooleanParameterModel CreateBooleanParameter(string parameterId)
        {
            var parameter = this._parameterRetriever.GetParameter<bool>(parameterId);
            return new BooleanParameterModel(parameter);
        }
    }
}
