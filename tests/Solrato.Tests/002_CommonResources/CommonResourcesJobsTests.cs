/*
 * Each test builds its own small in-memory objects, drives one component through them and then
 * asserts on what those objects recorded. A dictionary-backed paste target records the cells it is
 * given. A container holds whatever value it is handed, and a callback does nothing. An in-memory
 * zip carries a tab-separated licence mapping. No state is shared between tests. The zip test must
 * finish writing and rewind its archive before the tree view model reads it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Resources.AttachedProperties;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.DataGridFilter;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.Components.ZipTreeView;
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
        /// <summary>
        /// Records each Paste call under its (column, row) key, so a test can see which text landed
        /// in which cell. The selection is fixed at construction and returned unchanged.
        /// </summary>
        private sealed class PasteTarget : IPasteTarget
        {
            private readonly Rectangle _selection;

            public PasteTarget(Rectangle selection) => _selection = selection;

            public Dictionary<(int X, int Y), string> Cells { get; } = new Dictionary<(int X, int Y), string>();

            public Rectangle SelectedArea() => _selection;

            /// <summary>
            /// A second paste to the same cell overwrites the first, so Cells.Count counts distinct
            /// cells written, not calls.
            /// </summary>
            public void Paste(string data, int x, int y) => Cells[(x, y)] = data;
        }

        /// <summary>
        /// Selection x 1..2, y 2..3..4 against 2×2 data: (1,2)=a, (2,2)=b, (1,3)=c, (2,3)=d, then
        /// the data rows start over, giving (1,4)=a and (2,4)=b, six cells in all. If the trailing
        /// line break made an empty third row, row 4 would not hold a and b.
        /// </summary>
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

        /// <summary>
        /// With a 1×1 selection the paste is not clipped to it: all three clipboard columns are
        /// written from (0,0) to (2,0).
        /// </summary>
        [Fact]
        public void Paste_SingleCellSelectionTakesWholeClipboard()
        {
            var target = new PasteTarget(new Rectangle(0, 0, 1, 1));

            new GridPaster(target).Paste(GridPaster.GetPasteData("1\t2\t3"));

            Assert.Equal(new[] { "1", "2", "3" }, Enumerable.Range(0, 3).Select(x => target.Cells[(x, 0)]));
        }

        /// <summary>
        /// Keeps a single value that SetValue and ClipboardPaste both replace; SetValue always
        /// reports success, so no refusal comes from this side.
        /// </summary>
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
            // The factory counts its calls, so the test can show that a second lookup of the same
            // (column, row) pair reuses the cached cell instead of creating one.
            var handler = DynamicDataGridMappedValueHandler.ForContainer((column, row) =>
            {
                created++;
                return new Container();
            });
            var row = new object();
            var column = new object();

            var cell = (DefaultDataGridCellViewModel)handler.ReturnIfExistAddIfNot(column, row);
            cell.Value = "5";

            // The value written through the first returned cell is read back through the second
            // lookup, and the factory has still run only once.
            Assert.Equal("5", ((DefaultDataGridCellViewModel)handler.ReturnIfExistAddIfNot(column, row)).Value);
            Assert.Equal(1, created);
            // RemoveByRow drops the row's cells. ReturnIfExist then gives null, not a new cell as
            // ReturnIfExistAddIfNot would.
            handler.RemoveByRow(row);
            Assert.Null(handler.ReturnIfExist(column, row));
        }

        /// <summary>
        /// Trace: StartSynchronizing replaces x and y with a copy of the selection, {a}. Adding b
        /// gives {a, b} on both sides. Removing a from the view model list also removes it from the
        /// selection. After StopSynchronizing, c reaches only the selection. If a had not been
        /// copied, Remove("a") would raise no change and the selection would end as {a, b, c}.
        /// </summary>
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

        /// <summary>
        /// Makes the protected ValidateAndSetValue callable from the test.
        /// </summary>
        private sealed class EditCell : DefaultDataGridCellEditViewModel
        {
            public EditCell(IMappedValueContainer value) : base(value)
            {
            }

            public bool Set(object value) => ValidateAndSetValue(value);
        }

        [Fact]
        public void EditCell_EmptyCellCanBeFilled()
        {
            // A new Container holds null, so this checks that an empty cell accepts its first
            // value.
            var cell = new EditCell(new Container());

            Assert.True(cell.Set("7"));
            Assert.Equal("7", cell.Value);
        }

        /// <summary>
        /// Selected is tri-state, and null means partly checked. The child is null because its
        /// leaves differ. The parent is null as well, although its other child is unchecked, so a
        /// partial state carries upward.
        /// </summary>
        [Fact]
        public void FilterCheckBox_ParentOfPartlyCheckedChildIsPartlyChecked()
        {
            // Only the third argument differs between the two leaves, so it is what makes one
            // checked and the other not.
            var checkedLeaf = new HierarchicalFilterCheckBoxViewModel("a1", "A1", true, false);
            var uncheckedLeaf = new HierarchicalFilterCheckBoxViewModel("a2", "A2", false, false);
            var child = new HierarchicalFilterCheckBoxViewModel("a", "A",
                new ObservableCollection<HierarchicalFilterCheckBoxViewModel> { checkedLeaf, uncheckedLeaf });
            var sibling = new HierarchicalFilterCheckBoxViewModel("b", "B", false, false);
            var parent = new HierarchicalFilterCheckBoxViewModel("root", "Root",
                new ObservableCollection<HierarchicalFilterCheckBoxViewModel> { child, sibling });

            Assert.Null(child.Selected);
            Assert.Null(parent.Selected);
        }

        private enum MethodFeature
        {
            Kinetics
        }

        /// <summary>
        /// The feature's enum value is named Kinetics, the same text the licence mapping gives for
        /// both method files.
        /// </summary>
        private sealed class MethodFeatureItem : Feature
        {
            public MethodFeatureItem() : base(MethodFeature.Kinetics)
            {
            }

            public override string ToDisplayString() => "Kinetics";
        }

        /// <summary>
        /// Both callbacks are empty because the test reads only the tree's folders.
        /// </summary>
        private sealed class SelectionCallback : IDirectorySelectionCallback
        {
            public void FolderSelected(List<string> files)
            {
            }

            public void FoldersUpdated()
            {
            }
        }

        /// <summary>
        /// Archive layout: a licence mapping, top.method at the archive root and inner.method under
        /// Assays. The tree should show only the Assays folder, with the file listed as "inner".
        /// </summary>
        [Fact]
        public void ZipTree_TopLevelMethodFileDoesNotBreakTree()
        {
            var zip = new MemoryStream();
            // Disposing a ZipArchive in Create mode writes the archive's end records. leaveOpen
            // keeps the MemoryStream usable after that dispose.
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, leaveOpen: true))
            {
                foreach (var (name, text) in new[]
                         {
                             ("LicenseMapping.txt", "top.method\tKinetics\nAssays/inner.method\tKinetics\n"),
                             ("top.method", "top"),
                             ("Assays/inner.method", "inner")
                         })
                {
                    // In Create mode only one entry stream can be open at a time, so each writer
                    // is disposed before the next CreateEntry.
                    using (var writer = new StreamWriter(archive.CreateEntry(name).Open()))
                    {
                        writer.Write(text);
                    }
                }
            }
            // Writing left the position at the end; the tree must read from the start.
            zip.Position = 0;

            // The Kinetics feature is supplied, so both mapped method files are licensed.
            var tree = new ZipTreeViewModel(zip, _ => true, false, new SelectionCallback(),
                new Feature[] { new MethodFeatureItem() });

            // Assert.Single fails unless there is exactly one folder root, so the root-level
            // method file must not become a folder.
            var folder = Assert.Single(tree.FolderRoots);
            Assert.Equal("Assays", folder.InternalName);
            Assert.Equal(new[] { "inner" }, folder.Files);
        }
    }
}
