/*
 * Turns row descriptors and channel selections into a grid of rows. The first is a header row with
 * one caption per channel, followed by one row per descriptor whose show-row parameter is
 * currently true, with one factory-made cell per channel. The table registers itself with a
 * standalone validation router for its command id. On Revalidate it first checks whether the set
 * of visible rows has changed and rebuilds Rows if so; only when nothing changed does it hand
 * revalidation to the router.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table
{
    /// <summary>
    /// Same shape as HeaderCellViewModel but a separate type, used for the leading cell of each
    /// row: blank in the header row and the row name elsewhere.
    /// </summary>
    public class PrependHeaderCellViewModel
    {
        public PrependHeaderCellViewModel(string text)
        {
            Text = text ?? throw new ArgumentNullException(nameof(text));
        }

        public string Text { get; }
    }

    public sealed class InteractiveRunTableViewModel : INotifyPropertyChanged, IRevalidator
    {
        private readonly PropertyChangeProperty<IEnumerable<TableRowViewModel>> _rows;
        private readonly IEnumerable<ITableRowDescriptor> _rowDescriptions;
        private readonly IParametersValidationRouter _validationRouter;
        private readonly IEnumerable<ChannelSelection> _channels;
        private readonly ICellFactory _cellFactory;

        private PropertyChangedModule PropertyChanger { get; }

        public InteractiveRunTableViewModel(
            IParametersValidationRouter validationRouter,
            IEnumerable<ITableRowDescriptor> rowDescriptions,
            IEnumerable<ChannelSelection> channels,
            ICellFactory cellFactory,
            Guid commandId)
        {
            PropertyChanger = new PropertyChangedModule(this);
            _rows = PropertyChanger.CreateProperty(Enumerable.Empty<TableRowViewModel>(), nameof(Rows));
            // The descriptions are copied once here, so later changes to the passed sequence add
            // or remove no rows; only each descriptor's ShouldBeShown is read again on
            // revalidation.
            var copiedDescriptions = rowDescriptions?.ToList();
            _rowDescriptions = copiedDescriptions ?? throw new ArgumentNullException(nameof(rowDescriptions));
            var standaloneValidationRouter = validationRouter?.CreateStandaloneRouter();
            _validationRouter = standaloneValidationRouter ?? throw new ArgumentNullException(nameof(validationRouter));
            // Registration is scoped to validation keys whose Command equals this command's id.
            _validationRouter.Register(key => key.Command == commandId, this);
            _channels = channels;
            _cellFactory = cellFactory;
            // Rows is built only after the channels and the cell factory are set, since building
            // enumerates both.
            Rows = BuildRows(GetRowsWhichShouldBeDisplayed());
        }

        public IEnumerable<TableRowViewModel> Rows
        {
            get => _rows.Value;
            set => _rows.Value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => PropertyChanger.PropertyChanged += value;
            remove => PropertyChanger.PropertyChanged -= value;
        }

        public void Revalidate()
        {
            // When the visible rows changed, the rebuild is the whole result and the router's
            // Revalidate is skipped; otherwise the router does the revalidation.
            if (!UpdateShownRowsIfApplicable())
            {
                _validationRouter.Revalidate();
            }
        }

        private bool UpdateShownRowsIfApplicable()
        {
            var rowsToShow = GetRowsWhichShouldBeDisplayed();

            // Skip(1) drops the header row, which BuildRows always puts first. For example, with
            // descriptors A, B and C and B hidden, Rows holds the header, A and C; once B's show
            // parameter turns true, the name lists A, C and A, B, C differ and the table is
            // rebuilt.
            var displayedRowNames = Rows.Skip(1).Select(row => row.Name);
            var rowsToShowNames = rowsToShow.Select(row => row.Name);

            // Rows are matched by name and order only, so a descriptor swapped for another with
            // the same name does not count as a change.
            var isRowsUnchanged = displayedRowNames.SequenceEqual(rowsToShowNames);

            if (isRowsUnchanged)
            {
                return false;
            }

            Rows = BuildRows(rowsToShow);
            return true;
        }

        private List<ITableRowDescriptor> GetRowsWhichShouldBeDisplayed()
        {
            return _rowDescriptions
                .Where(desc => desc.ShouldBeShown)
                .ToList();
        }

        private IEnumerable<TableRowViewModel> BuildRows(List<ITableRowDescriptor> rowsToShow)
        {
            var result = new List<TableRowViewModel>();

            // The header row has a single cell that is itself a row: a blank leading cell followed
            // by one "  Channel N" caption per channel.
            var rowViewModel = new TableRowViewModel(
                "",
                _channels.Select(c => (object)new HeaderCellViewModel($"  Channel {c.ChannelNumber}")).Prepend(
                new PrependHeaderCellViewModel("")));
            result.Add(new TableRowViewModel("", new[] { rowViewModel }));

            // Each visible descriptor becomes a row that starts with its name cell, then one cell
            // per channel in channel order; TableRowViewModel copies the cells, so the factory
            // runs here and not when the row is displayed.
            result.AddRange(rowsToShow.Select(tableRowDescriptor => new TableRowViewModel(
                tableRowDescriptor.Name,
                _channels.Select(c => tableRowDescriptor.CreateCellViewModel(_cellFactory, c)).Prepend(
                    new PrependHeaderCellViewModel(tableRowDescriptor.Name)))));

            return result;
        }
    }
}
