/*
 * Describes one table row: its caption, the parameter id its cells edit, the inject row, a number
 * hint, and a boolean parameter that decides whether the row is shown. The type argument T selects
 * which parameter kind the cell factory builds.
 */
using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table
{
    public sealed class TableRowDescriptor<T> : ITableRowDescriptor
    {
        public TableRowDescriptor(
            string name,
            string parameterId,
            IParameter<bool> showRow,
            InjectRowIdentifier injectRow)
            : this(name, parameterId, showRow, injectRow, NumberRowHint.None) { }

        public TableRowDescriptor(
            string name,
            string parameterId,
            IParameter<bool> showRow,
            InjectRowIdentifier injectRow,
            NumberRowHint numberHint)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            ParameterId = parameterId ?? throw new ArgumentNullException(nameof(parameterId));
            ShowRow = showRow ?? throw new ArgumentNullException(nameof(showRow));
            InjectRow = injectRow;
            NumberHint = numberHint;
        }

        public string Name { get; }
        public string ParameterId { get; }
        public IParameter<bool> ShowRow { get; }
        public InjectRowIdentifier InjectRow { get;  }
        public NumberRowHint NumberHint { get; }

        /// <summary>
        /// Read from the parameter on every access, so visibility follows the parameter's current
        /// value.
        /// </summary>
        public bool ShouldBeShown => ShowRow.Get();

        /// <summary>
        /// Passes itself, still typed as TableRowDescriptor&lt;T&gt;, so the factory can branch on
        /// T even when called through ITableRowDescriptor.
        /// </summary>
        public object CreateCellViewModel(ICellFactory cellFactory, ChannelSelection channel)
        {
            return cellFactory.CreateCellViewModel(this, channel);
        }
    }
}
