namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders
{
    using ParameterSources;

    /// <summary>
    /// This is the helper interface for <see cref="ICommandParameterBuilder"/>.
    /// </summary>
    public interface IInjectParameterBuilder
    {
        /// <summary>
        /// This is a parameter that is defined for all channels in the current context.
        /// </summary>
        /// <typeparam name="TRawType">The raw entry type of the parameter</typeparam>
        /// <typeparam name="TType">The type above the UI boundary with which the parameter will be exposed</typeparam>
        /// <param name="id">The parameter identifier</param>
        /// <param name="source">Gets and sets access through a variable that determines the model runtime data.</param>
        /// <param name="validator">A validator that no transform should be able to make fail. Otherwise this is equivalent to a normal validator. There is therefore an extreme responsibility put on the transformation mechanism, that it is in fact bijective on the 'good' values of its input data.</param>
        /// <param name="transform">The \"transport\"-level transformation that it is allowed to defined in terms of the raw data that is stored</param>
        IParameterToken<TRawType, TType> PerChannel<TRawType, TType>(
            ParameterId id,
            VariableParameterSource<ChannelParameterData, TType> source,
            Platform20.Common.Validation.IValidator<ChannelParameterData> validator,
            ParameterTransformWithValidation<TransformParameters<ChannelParameterData, TRawType>, TType> transform);

        /// <summary>
        /// This is a parameter that is defined for each cycle in the current context.
        /// </summary>
        /// <typeparam name="TRawType">The raw entry type of the parameter</typeparam>
        /// <typeparam name="TType">The type above the UI boundary with which the parameter will be exposed</typeparam>
        /// <param name="id">The parameter identifier</param>
        /// <param name="source">Gets and sets access through a variable that determines the model runtime data.</param>
        /// <param name="validator">A validator that no transform should be able to make fail. Otherwise this is equivalent to a normal validator. There is therefore an extreme responsibility put on the transformation mechanism, that it is in fact bijective on the 'good' values of its input data.</param>
        /// <param name="transform">The \"transport\"-level transformation that it is allowed to defined in terms of the raw data that is stored</param>
        IParameterToken<TRawType, TType> PerCycle<TRawType, TType>(
            ParameterId id,
            VariableParameterSource<InjectParameterData, TType> source,
            Platform20.Common.Validation.IValidator<InjectParameterData> validator,
            ParameterTransformWithValidation<TransformParameters<InjectParameterData, TRawType>, TType> transform);
    }
}
