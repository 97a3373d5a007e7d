/*
 * Passes values through unchanged, for places that need a converter but no conversion.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    public sealed class IdentityConverter<T> : ITwoWayConverter<T, T>
    {
        public static IdentityConverter<T> Instance { get; } = new IdentityConverter<T>();

        #region Methods 

        /// <summary>
        /// This one method implements both directions of ITwoWayConverter&lt;T, T&gt;, because
        /// their signatures coincide.
        /// </summary>
        public T Convert(T value)
        {
            return value;
        }

        #endregion

        #region Constructors 

        private IdentityConverter()
        {
        }

        #endregion
    }
}
