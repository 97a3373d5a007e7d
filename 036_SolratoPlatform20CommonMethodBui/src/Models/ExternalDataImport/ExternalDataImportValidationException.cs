/*
 * Signals that imported external data failed validation, and carries the dialog buttons to show
 * and the cycle instances created so far. Both formatting constructors format with the current
 * culture and chain to the message constructor. Every instance therefore starts with a single "Ok"
 * button and a non-null cycle list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public class ExternalDataImportValidationException : Exception
    {
        public DialogCommandButtonViewModel[] DialogButtons { get; }

        public List<CycleInstance> CreatedCycleInstances { get; }
        
        public ExternalDataImportValidationException(string message) : base(message)
        {
            var dialogButtons = new List<DialogCommandButtonViewModel>();
            dialogButtons.Add(new DialogCommandButtonViewModel("Ok", default(DialogResponse), true, false));
            DialogButtons = dialogButtons.ToArray();
            // Starts empty rather than null, so callers can add created instances without a null
            // check.
            CreatedCycleInstances = new List<CycleInstance>();
        }

        public ExternalDataImportValidationException(string messageFormat, object[] args)
            : this(string.Format(CultureInfo.CurrentCulture, messageFormat, args))
        {
        }

        public ExternalDataImportValidationException(string messageFormat, string arg) 
            : this(string.Format(CultureInfo.CurrentCulture, messageFormat, new object[] { arg }))
        {
        }
    }
}
