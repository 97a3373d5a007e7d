using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Represents an external reference to a characterized parameter delivered by a <see cref="IParameterDefiner"/>.
    /// </summary>
    /// <typeparam name="TExternal">Type the user interacts with (using a parameter provider). Declared externally.</typeparam>
    /// <typeparam name="TInternal">Type the client code interacts with. Implementation detail.</typeparam>
    internal sealed class ParameterToken<TExternal, TInternal> : IParameterToken<TExternal, TInternal>
    {
        #region Construction

        /// <summary>
        /// The context is copied to a list, so later changes to the source enumerable do not affect
        /// the token.
        /// </summary>
        public ParameterToken(IEnumerable<ParameterCreator<TExternal, TInternal>> parameterContext, ParameterCreator<TExternal, TInternal> commandLevelParameter)
        {
            this.ParameterContext = parameterContext?.ToList() ?? throw new ArgumentNullException(nameof(parameterContext));
            this.CommandLevelParameter = commandLevelParameter?.CrossValidationParameter ?? throw new ArgumentNullException(nameof(commandLevelParameter));
        }

        #endregion

        #region Properties

        private IEnumerable<ParameterCreator<TExternal, TInternal>> ParameterContext { get; }
        public IEnumerable<IReadOnlyParameter<TInternal>> Parameters => this.ParameterContext.Select(p => p.CrossValidationParameter);

        public ParameterKey CharacterizingKey
        {
            // Taken from the first per-channel parameter; with none, as when the cycle is
            // int.MinValue, it is the default key.
            get
            {
                var parameter = this.ParameterContext.FirstOrDefault();
                return parameter is null ? default : parameter.CompleteParameter.Key;
            }
        }

        public IReadOnlyParameter<TInternal> CommandLevelParameter { get; }

        #endregion
    }
}
