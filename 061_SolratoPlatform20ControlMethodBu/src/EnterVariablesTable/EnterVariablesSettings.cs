/*
 * Holds the show-more-columns option passed to the variables table, and on each assignment
 * notifies the owning view model, if any, and then ShowPositionChanged subscribers with null event
 * args.
 */
using System;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable;

public class EnterVariablesSettings
{
    private readonly EnterVariablesViewModel _model;
    private bool _showMoreColumns; // false is default

    public EnterVariablesSettings(EnterVariablesViewModel model)
    {
        _model = model;
    }

    public bool ShowMoreColumns
    {
        get => _showMoreColumns;
        set
        {
            _showMoreColumns = value;
            _model?.SettingsChanged();
            ShowPositionChanged?.Invoke(this, null);
        }
    }
    public event EventHandler ShowPositionChanged;
}
