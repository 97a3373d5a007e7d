/*
 * A do-nothing parameter source shared through one static instance: reads always return the
 * default of the value type, and writes are discarded.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources
{
    using System.Diagnostics.CodeAnalysis;

    public sealed class NullParameterSource<TObject, TValue> : IParameterSource<TObject, TValue>
    {
        /// <summary>
        /// The private constructor makes Instance the only object of each closed generic type.
        /// </summary>
        private NullParameterSource()
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static NullParameterSource<TObject, TValue> Instance { get; } = new ();

        public TValue Get(TObject source)
        {
            return default;
        }

        public void Set(TObject source, TValue value)
        {
        }
    }
}
