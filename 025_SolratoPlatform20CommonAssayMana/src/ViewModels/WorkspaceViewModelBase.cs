/*
 * Generic base for workspace view models that holds a model, gets a logger for the concrete
 * derived type and tracks selection with change notification.
 */
#region

using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;

#endregion

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
	public class WorkspaceViewModelBase<TModel> : ViewModelWithServiceLocatorBase
	{
		public TModel Model { get; set; }

        public WorkspaceViewModelBase(TModel model, IServiceLocator serviceLocator)
        : base(serviceLocator) {
			Model = model;
			Logger = LogManager.Instance.GetLogger(GetType());
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("creating WorkspaceViewModelBase");
			}
		}

	    private bool _isSelected;
	    public bool IsSelected {
		    get {
			    return _isSelected;
		    }
		    set {
			    // Equal values return early, so no change notification fires.
			    if (value == _isSelected) {
				    return;
			    }
			    _isSelected = value;
			    RaisePropertyChanged(() => IsSelected);
		    }
	    }

        /// <summary>
        /// Empty unless a derived class overrides it.
        /// </summary>
        public virtual string Name => "";
    }
}
