/*
 * The general form of the transform-parameter unwrappers: it extracts the value from a
 * TransformParameters of any data type, and wraps a value with default data going back.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    public sealed class TransformParameterConverter<TData, TType> : ITwoWayConverter<TransformParameters<TData, TType>, TType>
    {
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static TransformParameterConverter<TData, TType> Instance { get; } = new TransformParameterConverter<TData, TType>();

        #region Methods 

        public TType Convert( TransformParameters<TData, TType> value )
        {
            return value.Value;
        }

        public TransformParameters<TData, TType> Convert( TType value )
        {
            // default(TData) is null for reference types and the zero value for value types, so
            // the original data is not restored.
            return new TransformParameters<TData, TType>(default( TData ), value);
        }

        #endregion

        #region Constructors 

        private TransformParameterConverter()
        {
        }

        #endregion
    }
}
