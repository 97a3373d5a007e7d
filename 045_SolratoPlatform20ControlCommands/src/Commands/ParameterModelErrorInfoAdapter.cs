/*
 * Reports, as an IParameterErrorInfo, whether a shared parameter model holds validation errors for
 * one command, querying the model on every read instead of keeping a copy.
 */
using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using System.Linq;

namespace Solrato.Platform20.Control.CommandsPresentation.Commands
{
    public sealed class ParameterModelErrorInfoAdapter : IParameterErrorInfo
    {
        private CommandIdentifier Identifier { get; }

        private IParameterModel Model { get; }

        #region Implementation of IParameterErrorInfo

        public bool HasParameterErrors
        {
            get
            {
                // Only keys with the identifier's assay step and command and a Cycle of -1 count;
                // errors under any other cycle value are ignored.
                return Model.GetValidationErrors(key => key.AssayStep == Identifier.AssayStep && key.Command == Identifier.Command && key.Cycle == -1).Any();
            }
        }

        #endregion

        public ParameterModelErrorInfoAdapter(CommandIdentifier identifier, IParameterModel model)
        {
            Identifier = identifier;
            Model = model ?? throw new ArgumentNullException(nameof(model));
        }
    }
}
