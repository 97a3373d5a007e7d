/*
 * Provides one shared, inert cell for grid positions that hold no content, such as the rows of
 * channels other than 0 in the cycle-number and no-variables columns. Every query returns false or
 * empty, every setter and callback discards its input, and subscriptions to ErrorsChanged are
 * ignored. The grid can therefore treat it like any other cell, and it never changes state or
 * reports an error.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.Common.GxP;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    public sealed class EmptyCellViewModel : PropertyChangedNotifier, IEnterVariablesCellViewModel
    {
        /// <summary>
        /// A private constructor keeps Instance as the only object of this type.
        /// </summary>
        private EmptyCellViewModel()
        {
        }

        /// <summary>
        /// Because only one instance exists, every placement of this cell shares this single
        /// automation id.
        /// </summary>
        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        public static EmptyCellViewModel Instance { get; } = new EmptyCellViewModel();

        public object CopyToClipboardValue => string.Empty;

        public bool AcceptsClipboardPaste => false;
        
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            add { }
            remove { }
        }

        public void ClipboardPaste(string value)
        {
        }

        public void Created()
        {
        }

        public bool IsFocusable => false;

        public bool HasErrors => false;
        
        public bool IsEditable => false;

        public bool IsPerCycle { get => false; set { } }

        public void ChannelUsedChanged(bool used)
        {
        }

        public void GxPStateUpdated(GxpLockFlags flags)
        {
        }

        public bool IsGxPMarkedForLocking { get => false; set { } }

        public bool IsGxPLocked { get => false; set { } }

        public IEnumerable GetErrors(string propertyName)
        {
            return Enumerable.Empty<string>();
        }

        public void Revalidate()
        {
        }

        public void Refresh()
        {
        }
    }
}
