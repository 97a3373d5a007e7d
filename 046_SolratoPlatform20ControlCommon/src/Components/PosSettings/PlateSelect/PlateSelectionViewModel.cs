/*
 * Lets the user choose a positioning direction by clicking one of two plate images: the left plate
 * stands for BottomLeft and the right one for BottomRight. The chosen direction lives in the
 * injected settings value, which this class reads as the current selection and writes when a new
 * one is made. An option selection over all directions is built with this class as its listener,
 * and each plate view model wraps the selection for its own direction. After a new value is
 * stored, both plate view models are told to re-read their selected state.
 */
using System;
using System.ComponentModel;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Selection;

namespace Solrato.Platform20.Control.Common.Components.PosSettings.PlateSelect
{
    public sealed class PlateSelectionViewModel : INotifyPropertyChanged, IOptionSelectionListener<PositioningDirection>
    {
        public PlateSelectionViewModel(IValue<PositioningDirection> settings, RackType leftPlate, RackType rightPlate)
        {
            // Settings is stored before this object is handed to the option selection as its
            // listener, so SelectedValue already works at that point.
            Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            PropertyChanger = new PropertyChangedModule(this);
            // The option selection starts at whatever direction the settings hold now.
            DirectionSelections = OptionSelection.ForAllEnumerable<PositioningDirection>(this, settings.GetValue());
            // Each plate is bound to one direction: left fills from the bottom left, right from the
            // bottom right.
            LeftPlate = new RectangleSelectionViewModel(
                DirectionSelections.GetSelectionFor(PositioningDirection.BottomLeft), leftPlate);
            RightPlate = new RectangleSelectionViewModel(
                DirectionSelections.GetSelectionFor(PositioningDirection.BottomRight), rightPlate);
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChanger.PropertyChanged += value;
            }

            remove
            {
                PropertyChanger.PropertyChanged -= value;
            }
        }

        private PropertyChangedModule PropertyChanger { get; }

        private IValue<PositioningDirection> Settings { get; }

        private OptionSelection<PositioningDirection> DirectionSelections { get; }
        public RectangleSelectionViewModel LeftPlate { get; }
        public RectangleSelectionViewModel RightPlate { get; }

        /// <summary>
        /// Read from the settings on each access rather than cached here.
        /// </summary>
        public PositioningDirection SelectedValue => Settings.GetValue();

        /// <summary>
        /// Stores the direction first and then refreshes both plates. RectangleSelectionViewModel
        /// raises no IsSelected change from its own setter and relies on this Update call.
        /// </summary>
        public void SetSelectedValue(PositioningDirection newSelected)
        {
            Settings.SetValue(newSelected);
            LeftPlate.Update();
            RightPlate.Update();
        }
    }
}
