using System;
using System.ComponentModel;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	/// <summary>
	/// Abstraction for the comment belonging to a command.
	/// </summary>
	public sealed class CommandCommentViewModel : INotifyPropertyChanged, ICommandCommentViewModel
	{
		#region Private Members

		private readonly IParameter<string> _commentParameter;

		private readonly LockState _lockState;

		private readonly PropertyChangeProperty<bool> _isEditingComment;
		private readonly PropertyChangeProperty<bool> _isEditCommentEnabled;

		private readonly ICommandCommentSelectionProvider _selectionProvider;
		#endregion

		#region INotifyPropertyChanged Members

		private PropertyChangedModule PropertyChanger { get; }
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { PropertyChanger.PropertyChanged += value; }
			remove { PropertyChanger.PropertyChanged -= value; }
		}
		#endregion

		#region ICommandCommentViewModel Members

		/// <summary>
		/// Returns the max length allowed in the input field for the comment.
		/// </summary>
		public int MaxTextFieldLength => 50;

		/// <summary>
		/// Gets a value indicating whether or not the comment has been locked for editing.
		/// </summary>
		public bool IsLocked => _lockState.IsLocked;

		/// <summary>
		/// Gets a value indicating whether or not the comment can be locked.
		/// </summary>
		public bool IsLockable => _lockState.IsLockable;

		/// <summary>
		/// Gets or sets the comment that is to be output with the run.
		/// </summary>
		public string Comment
		{
			// The comment is stored only in the parameter; this view model keeps no copy.
			get => _commentParameter.Get();
			set
			{
				// Ordinal comparison: a change in case alone still counts as a change and is
				// written.
				if (string.Equals(_commentParameter.Get(), value, StringComparison.Ordinal)) return;
				_commentParameter.Set(value);
				PropertyChanger.RaisePropertyChanged(nameof(Comment));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the comment edit box is currently being edited.
		/// </summary>
		public bool IsEditingComment
		{
			get => _isEditingComment.Value;
			set
			{
				// The value is written before selection so listeners see the new editing state
				// first.
				_isEditingComment.Value = value;
				if (_isEditingComment.Value)
				{
					// Starting an edit also selects the owning command; ending one does not change
					// the selection.
					_selectionProvider.SelectCommand();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Edit button is currently enabled.
		/// </summary>
		public bool IsEditCommentEnabled
		{
			get => _isEditCommentEnabled.Value;
			set => _isEditCommentEnabled.Value = value;
		}
		#endregion

		public CommandCommentViewModel(
			IParameter<string> commentParameter,
			LockState lockState,
			ICommandCommentSelectionProvider selectionProvider)
		{
			_commentParameter = commentParameter;
			_lockState = lockState;
			_selectionProvider = selectionProvider;
			// Must be created before the properties below, which are registered through it.
			PropertyChanger = new PropertyChangedModule(this);

			_isEditingComment = PropertyChanger.CreateProperty(false, nameof(IsEditingComment));
			// The Edit button starts enabled and comment editing starts off.
			_isEditCommentEnabled = PropertyChanger.CreateProperty(true, nameof(IsEditCommentEnabled));
		}
	}
}
