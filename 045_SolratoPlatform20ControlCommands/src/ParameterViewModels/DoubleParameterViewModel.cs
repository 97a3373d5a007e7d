/*
 * A plain double parameter that pushes edits on each property change. It adds an IsExponentAllowed
 * flag, which starts false and notifies through PropertyChanger when it is set.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;

using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public sealed class DoubleParameterViewModel : ParameterViewModel
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = ".NET 3.5 compatibility")]
        public DoubleParameterViewModel(ParameterModel model, LockState lockingState, [NotNull][ValueRequired] string automationId)
            : base(model, lockingState, automationId)
        {
            Trigger = UpdateSourceTrigger.PropertyChanged;
            // Created after the base constructor, because PropertyChanger comes from the base. It
            // starts false, so exponent notation is off unless a caller enables it.
            _isExponentAllowed = PropertyChanger.CreateProperty(false, "IsExponentAllowed");
        }

        public bool IsExponentAllowed
        {
            get => _isExponentAllowed.Value;
            set => _isExponentAllowed.Value = value;
        }

        /// <summary>
        /// Backs IsExponentAllowed and is assigned once in the constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA2342:CA2342", Justification = "This field is used by the PropertyChangedModule.")]
        private readonly PropertyChangeProperty<bool> _isExponentAllowed;
    }
}
