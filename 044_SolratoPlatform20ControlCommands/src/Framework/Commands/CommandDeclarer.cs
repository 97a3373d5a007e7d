using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Commands
{
    /// <summary>
    /// A <see cref="IParameterDefiner"/> that dispatches requests to its contained <see cref="ICommandParameterDefiner"/>.
    /// </summary>
    public sealed class CommandDeclarer : IParameterDefiner
    {
        #region Construction

        /// <summary>
        /// Constructs an instance that uses the provided <paramref name="definitions"/>.
        /// </summary>
        /// <param name="definitions">Definitions for all command types.</param>
        public CommandDeclarer(IDictionary<CommandType, ICommandParameterDefiner> definitions)
        {
            this.Definitions = definitions ?? throw new ArgumentNullException(nameof(definitions));
        }

        #endregion

        #region Properties

        private IDictionary<CommandType, ICommandParameterDefiner> Definitions { get; }

        #endregion

        #region Methods

        /// <summary>
        /// An unknown command type throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public void DefineParameters(ICommandParameterBuilder builder, CommandType commandType)
        {
            this.Definitions[commandType].DefineParameters(builder);
        }

        #endregion
    }
}
