/*
 * Dialog view model that exposes a run's method template XML as a string for display under the
 * given caption.
 */
using System;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public class ShowMethodDialogViewModel : DialogViewModelBase
    {
        public string MethodAsString { get; private set; }

        public ShowMethodDialogViewModel(string caption, Run model)
            : base(caption)
        {
            // Rejects a null run with ArgumentNullException before its template is read.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            MethodAsString = model.MethodTemplateAsXml;
        }
    }
}
