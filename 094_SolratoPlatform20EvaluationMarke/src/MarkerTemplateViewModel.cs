/*
 * Wraps a MarkerTemplateModel as a bindable item. Name and description are read straight from the
 * model on each get, and removal is left to an action supplied by whoever builds the list.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using System;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.MarkerDefinitionsEditor.ViewModels
{
    /// <summary>
    /// This wraps one saved marker set (template) for display in the open and save panels.
    /// </summary>
    public class MarkerTemplateViewModel : PropertyChangedNotifier
    {
        private readonly Action<MarkerTemplateViewModel> _removeMarkerSetAction;

        internal MarkerTemplateModel Model { get; private set; }

        internal MarkerTemplateViewModel(MarkerTemplateModel model, Action<MarkerTemplateViewModel> removeMarkerSetAction)
        {
            Model = model;
            _removeMarkerSetAction = removeMarkerSetAction;
        }

        public string Name
        {
            get { return Model.Name; }
        }

        public string Description
        {
            get { return Model.Description; }
        }

        public ICommand RemoveMarkerSetCommand
        {
            // A new DelegateCommand is created on every read. It passes this wrapper, not the
            // model, to the remove action, so the owner removes by item.
            get { return new DelegateCommand(() => _removeMarkerSetAction.Invoke(this)); }
        }
    }
}
