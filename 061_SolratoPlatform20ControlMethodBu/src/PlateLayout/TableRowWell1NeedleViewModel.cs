/*
 * Builds the display text for one well from its vial. The text lists the solution, then optionally
 * the formatted concentration and the dilution, then the custom variables whose names appear in
 * the given list. The text is stored in Content, which raises a change notification. Volume is
 * fetched from PlateTable8NeedleViewModel.GetVolumeText and gets a microlitre suffix when it
 * parses as an integer.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Control.Common.Formatters;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    public class TableRowWell1NeedleViewModel : PropertyChangedNotifier
    {
        private readonly Vial _vial;

        public TableRowWell1NeedleViewModel(Vial vial, WellColor wellColor)
        {
            _vial = vial;
            WellColor = wellColor;
            // With an empty variable list and both flags true, a new well shows solution,
            // concentration and dilution but no custom variables until the table pushes its own
            // settings.
            UpdatePlateVariableVisibility(new List<PlateTableVariableVisibility>(), true, true);
        }

        public void UpdatePlateVariableVisibility(
            List<PlateTableVariableVisibility> includedCustomVariables,
            bool includeConcentration, bool includeDilution)
        {
            var output = string.Empty;
            
            // An empty vial gets an empty Content regardless of the flags.
            if (!_vial.IsEmpty)
            {
                output = output + _vial.VialContent.Solution + System.Environment.NewLine; 

                if (includeConcentration)
                {
                    if (_vial.VialContent.Concentration.Value.HasValue)
                    {
                        output = output + ConcentrationFormatter.Format(_vial.VialContent.Concentration.Value.Value,
                            _vial.VialContent.ConcentrationUnit) + System.Environment.NewLine;
                    }
                }

                if (includeDilution)
                {
                    if (_vial.VialContent.Dilution.Value.HasValue)
                    {
                        output = output +
                                 "Dilution: " + _vial.VialContent.Dilution.Value.Value.ToString(
                                     System.Globalization.CultureInfo.CurrentCulture) + System.Environment.NewLine;
                    }
                }

                foreach (PositioningVialVariable variable in _vial.VialContent.Variables)
                {
                    // A text variable is shown only when its name is in the list and its value is
                    // a non-empty string. A numeric variable needs only a non-null value.
                    if (variable.ValueType == (int)VariableValueType.Text)
                    {
                        if (includedCustomVariables.Any(data =>
                                data.Name == variable.Name && !string.IsNullOrEmpty((string)variable.Value)))
                        {
                            output = output + variable.Name + " " + variable.Value + System.Environment.NewLine;
                        }
                    }

                    if (variable.ValueType == (int)VariableValueType.Numeric)
                    {
                        if (includedCustomVariables.Any(data =>
                                data.Name == variable.Name && variable.Value != null))
                        {
                            output = output + variable.Name + " " + variable.Value + System.Environment.NewLine;
                        }
                    }
                }

                // Every line above ends with a newline, so this strips the last one. It removes
                // every trailing character found in Environment.NewLine, not just one occurrence.
                output = output.TrimEnd(System.Environment.NewLine.ToCharArray());
            }

            Content = output;
        }

        public string Solution => _vial.VialContent.Solution;

        public bool IsMixPosition => _vial.Group.GroupType == PositioningGroupType.MixWith || _vial.Group.GroupType == PositioningGroupType.EmptyMix;

        public string Content
        {
            get => _content;
            set
            {
                _content = value;
                RaisePropertyChanged(() => Content);
            }
        }

        /// <summary>
        /// A null vial counts as not booked here, though the constructor and the other members read
        /// the vial without a null check.
        /// </summary>
        public bool IsBooked => _vial?.IsBooked ?? false;

        public WellColor WellColor { get; }

        public string Volume
        {
            get
            {
                // A text such as "25" becomes "25 µl". Text that is not an integer in the current
                // culture, such as a decimal, is returned unchanged.
                var text = PlateTable8NeedleViewModel.GetVolumeText(_vial);
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out _)
                    ? text + " µl"
                    : text;
            }
        }

        private string _content;
    }
}
