/*
 * Shows a unit text taken from an IUnitDisplayNameProvider and a notifying IsVisible flag that
 * starts true. The text is read from the provider on each access. Refresh raises its notice so
 * that bindings pick up a changed unit.
 */
using System;

using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public sealed class UnitViewModel : PropertyChangedNotifier, IRefreshable
    {
        #region Constructors and Destructors

        /// <summary>
        /// A fixed string is wrapped in a ConstantUnitDisplayNameProvider, which throws
        /// ArgumentNullException for null.
        /// </summary>
        public UnitViewModel(
            string unit)
            : this(new ConstantUnitDisplayNameProvider(unit))
        {
        }

        public UnitViewModel(
            IUnitDisplayNameProvider unitProvider)
        {
            UnitProvider = unitProvider ?? throw new ArgumentNullException(nameof(unitProvider));
            _isVisible = CreateProperty(true, nameof(IsVisible));
        }
        #endregion

        #region Public Properties
        public IUnitDisplayNameProvider UnitProvider { get; }

        /// <summary>
        /// Read from the provider on each access, with no caching.
        /// </summary>
        public string ConcentrationUnit => UnitProvider.UnitDisplayName;
        #endregion

        public bool IsVisible
        {
            get => _isVisible.Value;
            set => _isVisible.Value = value;
        }
        #region IRefreshable

        public void Refresh()
        {
            // Only the unit text is re-announced; IsVisible is not refreshed here.
            RaisePropertyChanged(nameof(ConcentrationUnit));
        }
        #endregion
        #region Fields
        private readonly PropertyChangeProperty<bool> _isVisible;
        #endregion

    }
}
