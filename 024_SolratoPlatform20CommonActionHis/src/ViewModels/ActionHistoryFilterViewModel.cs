/*
 * Wraps an ActionHistoryFilter model for binding. Name reads and writes straight through to the
 * model and raises a change notice only when the value differs. IsPredefined is stored on the
 * wrapper alone and raises no notice.
 */
using System.Linq.Expressions;

using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
    public class ActionHistoryFilterViewModel : PropertyChangedNotifier
    {
        private readonly ActionHistoryFilter _model;

        public ActionHistoryFilter Model
        {
            get { return _model; }
        }

        public string Name
        {
            get { return _model.Name; }
            set
            {
                if (_model.Name != value)
                {
                    _model.Name = value;
                    RaisePropertyChanged(() => Name);
                }
            }
        }

        public bool IsPredefined { get; set; }

        public ActionHistoryFilterViewModel(ActionHistoryFilter model)
        {
            _model = model;
        }
    }
}
