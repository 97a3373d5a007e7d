using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList
{
    /// <summary>
    /// Base cycle run list column viewmodel.
    /// </summary>
    public abstract class CycleRunListColumnViewModel : PropertyChangedNotifier
    {
        private readonly string _commandName;

        /// <summary>
        /// Create a new viewmodel.
        /// </summary>
        /// <param name="heading">Column label.</param>
        /// <param name="command">Associated command in MethodDefinition.</param>
        /// <param name="columnKey">Unique key for this column.</param>
        protected CycleRunListColumnViewModel(string heading, string command, string columnKey)
        {
            Heading = heading;
            ColumnKey = columnKey;
            _commandName = command;
        }

        /// <summary>
        /// For columns without a command, the heading also serves as the key and the group name is
        /// empty.
        /// </summary>
        protected CycleRunListColumnViewModel(string heading) : this(heading, "", heading) { }

        /// <summary>
        /// One empty instance is shared by all columns and rows, so it must never be changed.
        /// </summary>
        internal static readonly CycleRunListCellViewModel EmptyCell = new CycleRunListCellViewModel();

        /// <summary>
        /// Displayed command name, which is only non-empty if a column is the first of a group.
        /// </summary>
        public string CommandName
        {
            get
            {
                // Only the first column of a group shows the command name, so a group heading is
                // drawn once across its child columns.
                if (!IsFirstInGroup)
                    return "";

                return _commandName;
            }
        }

        public string Heading { get; set; }

        public string ColumnKey { get; }

        /// <summary>
        /// True if this is the first of several child command columns.
        /// </summary>
        public bool IsFirstInGroup { get; set; }

        public string GroupName => _commandName;

        public override string ToString()
        {
            return GroupName + " " + Heading;
        }

        public abstract IDynamicDataGridCellViewModel ValueFor(CycleRowViewModel rowViewModel);
    }
}
