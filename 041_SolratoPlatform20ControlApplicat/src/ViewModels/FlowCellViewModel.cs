/*
 * Wraps a ChipSpot entity as a bindable view model: each property reads from and writes straight
 * into the wrapped ChipSpot, raising a change notification only when the stored value actually
 * differs. The parameterless constructor installs an empty ChipSpot, and the other constructor
 * chains to it and then swaps in the given one, so the ChipSpot setter announces every derived
 * property at once.
 */
using System;

using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public class FlowCellViewModel : PropertyChangedNotifier
    {
        private ChipSpot _chipSpot;

        public FlowCellViewModel()
        {
            // Gives every getter a non-null entity to read when no ChipSpot is supplied.
            ChipSpot = new ChipSpot();
        }

        public FlowCellViewModel(ChipSpot chipSpot)
            : this()
        {
            // The given chipSpot must be non-null, since the getters read its members without a
            // check.
            ChipSpot = chipSpot;
        }

        public ChipSpot ChipSpot
        {
            get { return _chipSpot; }
            private set
            {
                if (_chipSpot != value)
                {
                    _chipSpot = value;

                    // Every other property reads through ChipSpot, so replacing it announces each
                    // of them.
                    RaisePropertyChanged(() => ChipSpot);
                    RaisePropertyChanged(() => Ligand);
                    RaisePropertyChanged(() => ImmobilizationLevel);
                    RaisePropertyChanged(() => State);
                    RaisePropertyChanged(() => StateAsString);
                    RaisePropertyChanged(() => ImmobilizationMethod);
                    RaisePropertyChanged(() => ImmobilizationDate);
                }
            }
        }

        public string Ligand
        {
            // Null or empty names display as N/A; the setter compares against the stored name, not
            // this text.
            get { return string.IsNullOrEmpty(ChipSpot.LigandName) ? "N/A" : ChipSpot.LigandName; }

            set
            {
                if (ChipSpot.LigandName != value)
                {
                    ChipSpot.LigandName = value;

                    RaisePropertyChanged(() => Ligand);
                }
            }
        }

        public string StateAsString
        {
            get { return State.ToString(); }
        }

        public ChipSpotState State
        {
            get { return ChipSpot.State; }
            set
            {
                if (State != value)
                {
                    ChipSpot.State = value;

                    RaisePropertyChanged(() => State);
                    RaisePropertyChanged(() => StateAsString);
                }
            }
        }

        public double? ImmobilizationLevel
        {
            get
            {
                if (ChipSpot.ImmobilizationLevel.HasValue)
                {
                    return ChipSpot.ImmobilizationLevel;
                }

                // A missing level displays as 0, so a binding cannot tell an unset level from a
                // zero one.
                return 0;
            }

            set
            {
                // Compares the stored value, not the displayed one: with null stored, setting 0
                // counts as a change and stores 0, although the display already read 0.
                if (ChipSpot.ImmobilizationLevel != value)
                {
                    ChipSpot.ImmobilizationLevel = value;

                    RaisePropertyChanged(() => ImmobilizationLevel);
                }
            }
        }

        public string ImmobilizationMethod
        {
            get { return string.IsNullOrEmpty(ChipSpot.ImmobilizationMethod) ? "N/A" : ChipSpot.ImmobilizationMethod; }

            set
            {
                if (ChipSpot.ImmobilizationMethod != value)
                {
                    ChipSpot.ImmobilizationMethod = value;

                    RaisePropertyChanged(() => ImmobilizationMethod);
                }
            }
        }

        public DateTimeOffset? ImmobilizationDate
        {
            get { return ChipSpot.ImmobilizationDate; }

            set
            {
                if (ChipSpot.ImmobilizationDate != value)
                {
                    ChipSpot.ImmobilizationDate = value;

                    RaisePropertyChanged(() => ImmobilizationDate);
                }
            }
        }
    }
}
