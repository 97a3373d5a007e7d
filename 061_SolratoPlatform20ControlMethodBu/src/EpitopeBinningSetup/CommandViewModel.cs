/*
 * Wraps a method command for the epitope binning setup, adding a display name and an enable flag.
 * The identity and variable flags are not stored here; each is read from the wrapped command when
 * accessed.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EpitopeBinningSetup
{
    public class CommandViewModel : PropertyChangedNotifier
    {
        private readonly BaseCommand _command;

        public string Name { get; }
        /// <summary>
        /// Read from the command on each access, so it tracks the command rather than a snapshot
        /// taken at construction.
        /// </summary>
        public Guid UniqueId => _command.UniqueId;
        public bool IsEnabled { get; set; }
        public bool IsConcentrationVariable => _command.IsConcentrationVariable;
        public bool IsMolecularWeightVariable => _command.IsMolecularWeightVariable;
        public bool IsDilutionVariable => _command.IsDilutionVariable;
        public List<CustomVariable> CustomVariables => _command.CustomVariables;
        public BaseCommand Command => _command;

        /// <summary>
        /// Internal, so only code in this assembly can create one; new wrappers start enabled.
        /// </summary>
        internal CommandViewModel(BaseCommand command, 
            string name)
        {
            Name = name;
            _command = command;
            IsEnabled = true;
        }
    }
}
