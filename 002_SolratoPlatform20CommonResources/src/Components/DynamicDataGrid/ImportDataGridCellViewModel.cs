using System;
using System.Linq;
using System.Linq.Expressions;

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

using Solrato.Platform20.Common.Validation;

/// <summary>
/// A view model that should be bound to views that uses a DynamicDataGrid, this view model is used for importing csv files.
/// </summary>
public class ImportDataGridCellViewModel : ValidationBase, IDynamicDataGridCellViewModel
{
    private bool _rowIsIncluded;

    private IImportDataGridCellViewModelRowCallback _rowCallback;
    private IImportDataGridCellViewModelColumnCallback _columnCallback;

    private readonly IImportDataGridCellModelCallback _cellModelCallback;

    private bool _disposed;

    /// <summary>
    /// Gets the automation id, that can be used from UI tests, to have a specific identifier for racf tests
    /// </summary>
    public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

    /// <summary>
    /// Initializes a new instance of the <see cref="ImportDataGridCellViewModel"/> class.
    /// </summary>
    /// <param name="content">
    /// Content to bind the cell to.
    /// </param>
    /// <param name="cellModelCallback"></param>
    /// <param name="columnCallback">
    /// The column callback.
    /// </param>
    /// <param name="rowCallback">
    /// The row callback.
    /// </param>
    public ImportDataGridCellViewModel(string content, IImportDataGridCellModelCallback cellModelCallback, IImportDataGridCellViewModelColumnCallback columnCallback, IImportDataGridCellViewModelRowCallback rowCallback)
        : this(content, cellModelCallback, columnCallback, rowCallback, false, rowIsIncluded: false)
    {
    }

    public ImportDataGridCellViewModel(string content, IImportDataGridCellModelCallback cellModelCallback, IImportDataGridCellViewModelColumnCallback columnCallback, IImportDataGridCellViewModelRowCallback rowCallback, bool isIncludeColumn, bool rowIsIncluded)
    {
        // cellModelCallback may be null; only the column and row callbacks are required.
        if (columnCallback == null)
        {
            throw new ArgumentNullException(nameof(columnCallback));
        }

        if (rowCallback == null)
        {
            throw new ArgumentNullException(nameof(rowCallback));
        }

        Value = content;
        _cellModelCallback = cellModelCallback;
        _rowCallback = rowCallback;
        // These subscriptions are removed in Dispose; without it the callbacks keep this cell
        // alive.
        _rowCallback.RowIsIncludedChanged += RowChanged;

        _columnCallback = columnCallback;
        _columnCallback.ColumnIsEnabledChanged += ColumnChanged;

        // Runs after the callbacks are set, so that the initial value is forwarded to the row
        // callback; when it equals the default false, nothing is forwarded.
        RowIsIncluded = rowIsIncluded;

        IsIncludeColumn = isIncludeColumn;
        // Enablement is computed before validation, so ErrorToolTip reflects the enabled state.
        DetermineIfCellShouldBeEnabled();
        ValidateContent();
    }

    /// <summary>
    /// Gets the content that should be copied to clipboard, this is dummy, should never happen.
    /// </summary>
    public object CopyToClipboardValue
    {
        get
        {
            return Value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the cell allows pasting.
    /// </summary>
    public bool AcceptsClipboardPaste { get { return false; } }

    /// <summary>
    /// Should never happen, the cell does not allow pasting from clipboard.
    /// </summary>
    /// <param name="value">
    /// The clipboard value.
    /// </param>
    public void ClipboardPaste(string value)
    {
        //Left empty
    }

    /// <summary>
    /// Gets a value indicating whether pressing tab in and out of this cell result in a focus change Inotify property changed for this property should be provided if the value is dynamic..
    /// </summary>
    public bool IsFocusable
    {
        get { return true; }
    }

    /// <summary>
    /// Gets a value indicating whether the column is an include column. This is the top most column in the view than contains all check boxes that Include a row for sensogram creation.
    /// </summary>
    public bool IsIncludeColumn { get; }

    /// <summary>
    /// Gets or sets a value indicating whether the row is included, this can only be set in include columns.
    /// </summary>
    public bool RowIsIncluded
    {
        get => _rowIsIncluded;
        set
        {
            if (_rowIsIncluded == value)
            {
                return;
            }

            _rowIsIncluded = value;
            if (_rowCallback != null)
            {
                // Pushes the change to the shared row, which can then notify every cell in the row
                // through RowIsIncludedChanged.
                _rowCallback.RowIsIncluded = value;
            }
        }
    }

    /// <summary>
    /// Enable or disable the cell
    /// Validate the content
    /// </summary>
    public void DetermineIfCellShouldBeEnabled()
    {
        if (IsIncludeColumn)
        {
            // The include column is always enabled, so that its checkbox can include or exclude
            // the row.
            CellIsEnabled = true;
        }
        else
        {
            // Other cells are enabled only when both their column is enabled and their row is
            // included.
            CellIsEnabled = _columnCallback != null ? _columnCallback.ColumnIsEnabled && _rowCallback.RowIsIncluded : _rowCallback.RowIsIncluded;
        }

        if (_cellModelCallback != null)
        {
            // The model's import selection always follows the cell's enabled state.
            _cellModelCallback.IsSelectedForImport = CellIsEnabled;
        }

        // Raised again even when the setter did not change the value, so bindings are always
        // refreshed.
        RaisePropertyChanged(() => CellIsEnabled);
    }

    private bool _cellIsEnabled;

    /// <summary>
    /// Is the Cell enabled for edit. The Cell is disabled if its value is not valid or if his column was not selected for edit.
    /// </summary>
    public bool CellIsEnabled
    {
        get => _cellIsEnabled;
        set
        {
            if (_cellIsEnabled == value)
            {
                return;
            }

            _cellIsEnabled = value;
            RaisePropertyChanged(() => CellIsEnabled);
            // ErrorToolTip depends on CellIsEnabled, so it has to be raised as well.
            RaisePropertyChanged(() => ErrorToolTip);
        }
    }

    /// <summary>
    /// Gets the error tooltip for this cell
    /// </summary>
    public string ErrorToolTip => !CellIsEnabled ? null : TryGetFirstError(nameof(Value));

    private string TryGetFirstError(string propertyName) => GetErrors(propertyName)?.Cast<string>().FirstOrDefault();

    /// <summary>
    /// Gets the text to present in the cell
    /// </summary>
    public string Value { get; }

    /// <summary>
    /// Created is not present for TSV this cell is only implemented for basic data types.
    /// </summary>
    public void Created()
    {
        //pass
    }

    /// <summary>
    /// Validate the content
    /// </summary>
    private void ValidateContent()
    {
        // Without a model callback, the cell is never validated.
        if (_cellModelCallback == null)
        {
            return;
        }

        HandleStringValidation(() => Value, _cellModelCallback.ValidateContent());

        RaisePropertyChanged(() => ErrorToolTip);
    }

    /// <summary>
    /// Called when the row inclusion changed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e Args.
    /// </param>
    private void RowChanged(object sender, EventArgs e)
    {
        DetermineIfCellShouldBeEnabled();
        ValidateContent();
    }
    
    /// <summary>
    /// Called when the Column enable state changed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e Args.
    /// </param>
    private void ColumnChanged(object sender, EventArgs e)
    {
        DetermineIfCellShouldBeEnabled();
        ValidateContent();
    }

    #region disposeable

    /// <summary>
    /// The _disposed guard makes repeated calls unsubscribe only once; the base dispose is still
    /// called each time.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                if (_rowCallback != null)
                {
                    _rowCallback.RowIsIncludedChanged -= RowChanged;
                    _rowCallback = null;
                }

                if (_columnCallback != null)
                {
                    _columnCallback.ColumnIsEnabledChanged -= ColumnChanged;
                    _columnCallback = null;
                }
            }

            _disposed = true;
        }

        base.Dispose(disposing);
    }

    #endregion
}
