/*
 * Column checkbox that applies to several tables at once. Setting it selects or deselects the same
 * column index in every table. Getting it reads only the first table, so it matches all tables
 * only while they agree. After a change it triggers the column-selection ConnectedProperties.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class SelectableColumnViewModel : PropertyChangedNotifier
    {
        private readonly List<ReportToolTable> _tables;
        private readonly int _columnIndex;
        private readonly ConnectedProperties _columnSelection;

        public bool IsLockable { get; }
        public bool IsLocked { get; }

        public string Name { get; }
        public bool Selected
        {
            // An empty table list makes this getter throw ArgumentOutOfRangeException.
            get { return _tables[0].IsColumnSelected(_columnIndex); }
            set
            {
                _tables.ForEach(t => t.SelectColumn(_columnIndex, value));
                RaisePropertyChanged(() => Selected);
                _columnSelection.TriggerUpdate();
            }
        }

        public SelectableColumnViewModel(
            IList<ReportToolTable> tables, int columnIndex, string name, ConnectedProperties columnSelection, bool isLockable, bool isLocked)
        {
            // The tables are copied into a new list, so later changes to the caller's collection
            // do not change which tables are updated.
            _tables = tables.ToList();
            _columnIndex = columnIndex;
            Name = name;
            IsLockable = isLockable;
            IsLocked = isLocked;
            _columnSelection = columnSelection;
        }
    }
}
