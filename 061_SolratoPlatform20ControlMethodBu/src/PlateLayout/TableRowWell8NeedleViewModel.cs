/*
 * Turns one vial's content into the multi-line text shown in a plate table cell and notifies
 * bindings when that text changes. The constructor fills Content once, with concentration and
 * dilution shown and no variables. Each later visibility update rebuilds the whole text from
 * scratch.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout;

using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Control.Common.Formatters;

/// <summary>
/// Represents a single well in a plate row table.
/// </summary>
public class TableRowWell8NeedleViewModel : PropertyChangedNotifier
{
    private readonly Vial _vial;
    private string _content;
    public string Content
    {
        get => _content;
        set
        {
            _content = value;
            RaisePropertyChanged(() => Content);
        }
    }
    
    public TableRowWell8NeedleViewModel(Vial vial)
    {
        _vial = vial;
        UpdatePlateVariableVisibility(new List<PlateTableVariableVisibility>(), true, true);
    }

    public void UpdatePlateVariableVisibility(List<PlateTableVariableVisibility> includedData, bool isConcentrationVisible,bool isDilutionVisible)
    {
        var content = string.Empty;
        // The solution text is always the first line, even when it is empty.
        content += _vial.VialContent.Solution + Environment.NewLine;

        if (isConcentrationVisible)
        {
            if (_vial.VialContent.Concentration.Value.HasValue)
            {
                content += ConcentrationFormatter.Format(_vial.VialContent.Concentration.Value.Value, _vial.VialContent.ConcentrationUnit) + Environment.NewLine;
            }
        }

        if (isDilutionVisible)
        {
            if (_vial.VialContent.Dilution.Value.HasValue)
            {
                content += $"Dilution: {_vial.VialContent.Dilution.Value.Value.ToString(CultureInfo.CurrentCulture)}" + Environment.NewLine;
            }
        }

        // A variable is shown only if its name appears in includedData. A numeric one also needs a
        // non-empty string value, and a text one just needs a non-null value.
        foreach (var variable in _vial.VialContent.Variables)
        {
            if (variable.ValueType == (int)VariableValueType.Numeric &&
                includedData.Any(data => data.Name == variable.Name && !string.IsNullOrEmpty((string)variable.Value)))
            {
                content += $"{variable.Name} {variable.Value}" + Environment.NewLine;
            }
            if (variable.ValueType == (int)VariableValueType.Text &&
                includedData.Any(data => data.Name == variable.Name && variable.Value != null))
            {
                content += $"{variable.Name} {variable.Value}" + Environment.NewLine;
            }
        }
        // Text that holds only the solution "Empty", with nothing added below it, is shown as a
        // blank cell.
        if (content.Equals("Empty" + Environment.NewLine, StringComparison.Ordinal))
            {
                content = string.Empty;
            }

        // TrimEnd strips all trailing carriage returns and line feeds, so the last line has no
        // terminator.
        Content = content.TrimEnd(Environment.NewLine.ToCharArray());
    }
}
