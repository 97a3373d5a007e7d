/*
 * Wraps an assay step type as a step-queue selection item, giving the base class the type's
 * description text and a null second argument.
 */
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using System.Windows.Input;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
    public class AssayStepTypeViewModel : StepQueueItemTypeSelectionViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssayStepTypeViewModel" /> class.
        /// </summary>
        public AssayStepTypeViewModel(AssayStepType assayStepType)
            : base(assayStepType.GetDescription(), null)
        {
            AssayStepType = assayStepType;
        }

        /// <summary>
        /// Runs the one-argument constructor first, so the description and step type are set before
        /// Command is assigned.
        /// </summary>
        public AssayStepTypeViewModel(AssayStepType assayStepType, ICommand command)
            : this(assayStepType)
        {
            Command = command;
        }

        public AssayStepType AssayStepType { get; }
    }
}
