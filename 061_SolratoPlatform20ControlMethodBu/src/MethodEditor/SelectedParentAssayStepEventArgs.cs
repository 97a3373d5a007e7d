/*
 * Event data that carries two assay step view models together: the current parent and the new one.
 */
using System;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
    public class SelectedParentAssayStepEventArgs : EventArgs
    {
        public AssayStepViewModel CurrentParentAssayStepViewModel { get; set; }
        public AssayStepViewModel NewParentAssayStepViewModel { get; set; }
    }
}
