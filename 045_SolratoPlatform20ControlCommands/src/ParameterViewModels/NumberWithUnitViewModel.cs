/*
 * Pairs a parameter view model with a unit view model for display side by side, and adds a
 * notifying MinWidth that starts at 70.
 */
using System;

using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public sealed class NumberWithUnitViewModel : PropertyChangedNotifier
    {
        #region Constructors and Destructors

        /// <summary>
        /// A unit string is wrapped in a UnitViewModel over a ConstantUnitDisplayNameProvider,
        /// which throws ArgumentNullException for a null string.
        /// </summary>
        public NumberWithUnitViewModel(ParameterViewModel value, string unit)
            : this(value, new UnitViewModel(unit))
        {
        }

        public NumberWithUnitViewModel(ParameterViewModel value, UnitViewModel unit)
        {
            Value = value ?? throw new ArgumentNullException(nameof(value));
            Unit = unit ?? throw new ArgumentNullException(nameof(unit));
            // The width starts at 70 and raises a notice when a caller changes it.
            _minWidth = CreateProperty(70d, "MinWidth");
        }
        #endregion

        #region Public Properties

        public ParameterViewModel Value { get; }
        public UnitViewModel Unit { get; }

        public double MinWidth
        {
            get => _minWidth.Value;
            set => _minWidth.Value = value;
        }

        #endregion
        #region Fields
        private readonly PropertyChangeProperty<double> _minWidth;
        #endregion
    }
}
