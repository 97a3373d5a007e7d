/*
 * Wraps one marker definition model for display, exposing its name and description read-only and a
 * lock flag read from the GxP feature passed in. Removal is handed off to the owner, which
 * supplies the action that decides what removing this marker means.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using System;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.MarkerDefinitionsEditor.ViewModels
{
    public class MarkerDefinitionViewModel : PropertyChangedNotifier
    {
        private readonly Action<MarkerDefinitionViewModel> _removeMarkerAction;
        private readonly IGxPFeature _gxPFeature;

        internal MarkerDefinitionModel Model { get; private set; }

        internal MarkerDefinitionViewModel(MarkerDefinitionModel model, Action<MarkerDefinitionViewModel> removeMarkerAction, IGxPFeature gxPFeature)
        {
            Model = model;
            _removeMarkerAction = removeMarkerAction;
            _gxPFeature = gxPFeature;
        }

        public string Name
        {
            get
            {
                return Model.Name;
            }
        }

        public string Description
        {
            get
            {
                return Model.Description;
            }
        }

        public bool IsLocked
        {
            get { return _gxPFeature.IsLocked; }
        }

        public ICommand RemoveMarkerCommand
        {
            // Builds a new command on each read; executing it passes this instance to the removal
            // action given at construction.
            get { return new DelegateCommand(() => _removeMarkerAction.Invoke(this)); }
        }
    }
}
