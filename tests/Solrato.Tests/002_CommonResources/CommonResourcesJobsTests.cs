using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using Solrato.Platform20.Common.Resources.AttachedProperties;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Xunit;

namespace Solrato.Tests.CommonResources
{
    /// <summary>
    /// The parts of Common.Resources that run without WPF (PresentationCore and
    /// PresentationFramework do not exist under Mono, so converters, chart colours and paging,
    /// which shows the busy cursor, are left out): grid paste, the dynamic grid's cell cache and
    /// the multi-selection synchronizer.
    /// </summary>
    public class CommonResourcesJobsTests
    {
        private sealed class PasteTarget : IPasteTarget
        {
            private readonly Rectangle _selection;

            public PasteTarget(Rectangle selection) => _selection = selection;

            public Dictionary<(int X, int Y), string> Cells { get; } = new Dictionary<(int X, int Y), string>();

            public Rectangle SelectedArea() => _selection;

            public void Paste(string data, int x, int y) => Cells[(x, y)] = data;
        }

        [Fact]
        public void Paste_SpreadsheetTextFillsSelectionRepeatingRows()
        {
            var data = GridPaster.GetPasteData("a\tb\r\nc\td\r\n");
            var target = new PasteTarget(new Rectangle(1, 2, 2, 3));

            new GridPaster(target).Paste(data);

            Assert.Equal(6, target.Cells.Count);
            Assert.Equal("a", target.Cells[(1, 2)]);
            Assert.Equal("d", target.Cells[(2, 3)]);
            Assert.Equal("a", target.Cells[(1, 4)]);
            Assert.Equal("b", target.Cells[(2, 4)]);
        }

        [Fact]
        public void Paste_SingleCellSelectionTakesWholeClipboard()
        {
            var target = new PasteTarget(new Rectangle(0, 0, 1, 1));

            new GridPaster(target).Paste(GridPaster.GetPasteData("1\t2\t3"));

            Assert.Equal(new[] { "1", "2", "3" }, Enumerable.Range(0, 3).Select(x => target.Cells[(x, 0)]));
        }

        private sealed class Container : IMappedValueContainer
        {
            private object _value;

            public object Value() => _value;

            public object CopyToClipboardValue() => _value;

            public void ClipboardPaste(string value) => _value = value;

            public bool SetValue(object value)
            {
                _value = value;
                return true;
            }

            public bool IsNumeric => false;
        }

        [Fact]
        public void DynamicGrid_KeepsOneCellPerRowAndColumnUntilRowRemoved()
        {
            var created = 0;
            var handler = DynamicDataGridMappedValueHandler.ForContainer((column, row) =>
            {
                created++;
                return new Container();
            });
            var row = new object();
            var column = new object();

            var cell = (DefaultDataGridCellViewModel)handler.ReturnIfExistAddIfNot(column, row);
            cell.Value = "5";

            Assert.Equal("5", ((DefaultDataGridCellViewModel)handler.ReturnIfExistAddIfNot(column, row)).Value);
            Assert.Equal(1, created);
            handler.RemoveByRow(row);
            Assert.Null(handler.ReturnIfExist(column, row));
        }

        [Fact]
        public void MultipleSelection_ListsFollowEachOther()
        {
            var selectedItems = new ObservableCollection<string> { "a" };
            var viewModelList = new ObservableCollection<string> { "x", "y" };
            var synchronizer = new MultipleSelectListSynchronizer(selectedItems, viewModelList);

            synchronizer.StartSynchronizing();
            selectedItems.Add("b");
            viewModelList.Remove("a");
            synchronizer.StopSynchronizing();
            selectedItems.Add("c");

            Assert.Equal(new[] { "b" }, viewModelList);
            Assert.Equal(new[] { "b", "c" }, selectedItems);
        }
    }
}
