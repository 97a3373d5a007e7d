/*
 * Stands in where a command has no comment. The getters return fixed empty values and the flag
 * setters ignore their input. Setting Comment throws NotSupportedException, so callers must never
 * write a comment through it.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	/// <summary>
	/// Null object pattern for ICommandCommentViewModel.
	/// </summary>
	public sealed class NullCommandCommentViewModel : PropertyChangedNotifier, ICommandCommentViewModel
	{
		#region ICommandCommentViewModel Members

		public string Comment
		{
			get => null;
			set => throw new NotSupportedException();
		}

		public bool IsEditingComment
		{
			get => false;
			set { /* no-op */ }
		}

		public bool IsEditCommentEnabled
		{
			get => false;
			set { /* no-op */ }
		}

		public bool IsLocked => false;

		public bool IsLockable => false;

		/// <summary>
		/// A length of zero leaves no room for input.
		/// </summary>
		public int MaxTextFieldLength => 0;
		#endregion
	}
}
