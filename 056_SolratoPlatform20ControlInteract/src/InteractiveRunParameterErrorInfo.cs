using System.Linq;
using Solrato.Platform20.Control.CommandsPresentation.Commands;
using Solrato.Platform20.Control.InteractiveRunBusiness;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    /// <summary>
    /// Reports whether an interactive run command has parameter errors, read from the command
    /// model at query time.
    /// </summary>
    public class InteractiveRunParameterErrorInfo : IParameterErrorInfo
    {
        private readonly InteractiveRunCommandModel _interactiveRunCommandModel;

        public InteractiveRunParameterErrorInfo(InteractiveRunCommandModel interactiveRunCommandModel)
        {
            _interactiveRunCommandModel = interactiveRunCommandModel;
        }

        public bool HasParameterErrors => _interactiveRunCommandModel.GetValidationErrors().Any();
    }
}
