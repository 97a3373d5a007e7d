/*
 * Holds two GxP flags as bool properties that raise a change through the given module only when
 * their value actually changes. The constructor applies the starting flags through UpdateState.
 */
using System;

using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    public sealed class GxPProperties
    {
        /// <summary>
        /// Creates its own change module for obj, so its events do not share a module with any
        /// other object.
        /// </summary>
        public GxPProperties(GxpLockFlags flags, object obj) : this(flags, new PropertyChangedModule(obj))
        {
            // nothing else to do here.
        }

        public GxPProperties(GxpLockFlags flags, PropertyChangedModule changeModule)
        {
            ChangeModule = changeModule ?? throw new ArgumentNullException(nameof(changeModule));
            UpdateState(flags);
        }

        private PropertyChangedModule ChangeModule { get; }

        private bool _GxPMarkedForLocking;
        public bool IsGxPMarkedForLocking {
            get => _GxPMarkedForLocking;
            set => ChangeModule.SetAndRaisePropertyIfNewValue(value, ref _GxPMarkedForLocking, nameof(IsGxPMarkedForLocking));
        }

        private bool _GxPLocked;
        public bool IsGxPLocked {
            get => _GxPLocked;
            set => ChangeModule.SetAndRaisePropertyIfNewValue(value, ref _GxPLocked, nameof(IsGxPLocked));
        }

        /// <summary>
        /// Each bool is read from its own bit, so both can be true at once. The Locked change is
        /// raised before the MarkedForLocking change.
        /// </summary>
        public void UpdateState(GxpLockFlags flags)
        {
            IsGxPLocked = flags.HasFlag(GxpLockFlags.Locked);
            IsGxPMarkedForLocking = flags.HasFlag(GxpLockFlags.MarkedForLocking);
        }
    }
}
