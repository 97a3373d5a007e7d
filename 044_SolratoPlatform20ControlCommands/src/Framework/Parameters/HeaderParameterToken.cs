using System.Collections.Generic;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Representation of parameters on headers. Has no actual value associated with it.
    /// </summary>
    /// <typeparam name="TExternal">Type the user interacts with (using a parameter provider). Declared externally.</typeparam>
    /// <typeparam name="TInternal">Type the client code interacts with. Implementation detail.</typeparam>
    internal sealed class HeaderParameterToken<TExternal, TInternal> : IParameterToken<TExternal, TInternal>
    {
        #region Construction

        /// <summary>
        /// Value and command-level parameter are both null parameters on the same key; the
        /// characterizing key is retyped to the external type to match ParameterToken, whose key
        /// comes from the raw-typed parameter.
        /// </summary>
        public HeaderParameterToken(ParameterKey<TInternal> key)
        {
            this.Parameters = new[] {new NullParameter<TInternal>(key)};
            this.CharacterizingKey = ((ParameterKey)key).WithDifferentType(typeof(TExternal));
            this.CommandLevelParameter = new NullParameter<TInternal>(key);
        }

        #endregion

        #region Properties

        public IEnumerable<IReadOnlyParameter<TInternal>> Parameters { get; }
        public ParameterKey CharacterizingKey { get; }
        public IReadOnlyParameter<TInternal> CommandLevelParameter { get; }

        #endregion
    }
}
