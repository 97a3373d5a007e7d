/*
 * Exposes a command's custom variables and name validation, delegating both to the command data
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public class CustomVariablesModel : ICustomVariablesModel
    {
        private readonly BaseCommand _commandDataModel;
        public CustomVariablesModel(BaseCommand commandDataModel)
        {
            _commandDataModel = commandDataModel;
        }

        /// <summary>
        /// Builds a new list of fresh wrappers on every read, so the list is a snapshot of
        /// membership while each wrapper still writes through to its variable.
        /// </summary>
        public IEnumerable<ICustomVariableModel> CustomVariables => _commandDataModel.CustomVariables.Select(d => new CustomVariableModel(d)).ToList();
        public CustomVariableValidationResult ValidateCustomVariable(string newName, bool allowOneMatchingInstance)
        {
            return _commandDataModel.ValidateCustomVariable(newName, allowOneMatchingInstance);
        }
    }
}
