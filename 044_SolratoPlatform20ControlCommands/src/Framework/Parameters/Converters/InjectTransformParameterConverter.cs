/*
 * Unwraps the value from a TransformParameters that carries inject data, and wraps a bare value
 * back with null inject data. A single shared Instance is exposed because the class holds no
 * state.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    public sealed class InjectTransformParameterConverter<TType> : ITwoWayConverter<TransformParameters<InjectParameterData, TType>, TType>
    {
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "This is exactly what I want to do")]
        public static InjectTransformParameterConverter<TType> Instance { get; } = new InjectTransformParameterConverter<TType>();

        #region Methods 

        public TType Convert( TransformParameters<InjectParameterData, TType> value )
        {
            return value.Value;
        }

        public TransformParameters<InjectParameterData, TType> Convert( TType value )
        {
            // Inject data is always null on this path, so a round trip keeps the value but loses
            // the original data.
            return new TransformParameters<InjectParameterData, TType>(null, value);
        }

        #endregion

        #region Constructors 

        private InjectTransformParameterConverter()
        {
        }

        #endregion
    }
}
