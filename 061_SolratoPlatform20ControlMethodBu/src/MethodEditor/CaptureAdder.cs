/*
 * Copies a capture command in the assay step and partially clears the copy. It then returns the
 * matching command object from the step model's cycle template, rather than the method builder
 * command that the step call gives back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.FlowCellUpdater;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
    [ExcludeFromCodeCoverage]
    public class CaptureAdder : ICaptureAdder
    {
        private readonly AssayStepViewModel _assayStepViewModel;

        public CaptureAdder(AssayStepViewModel assayStepViewModel)
        {
            _assayStepViewModel = assayStepViewModel;
        }

        public BaseCommand AddCopyOfCaptureAndClearPartially(Guid commandId)
        {
            IMethodBuilderCommand methodBuilderCommand = _assayStepViewModel.AddCopyOfCaptureAndClearPartially(commandId);
            // Finds the cycle template entry whose UniqueId equals the new command form's id.
            // First throws InvalidOperationException when nothing matches, so the copy must
            // already be in the command list when the step call returns.
            return _assayStepViewModel.Model.CycleTemplate.CommandList.First(c => c.UniqueId == methodBuilderCommand.CommandForm.CommandId);
        }
    }
}
