/*
 * Progress service whose Show, Close, Update, UpdateIndeterminate and Cancel commands each have a
 * like-named Requested event for a subscriber to act on, with IsCanceled and AllowClose exposing
 * its state.
 */
using System;

namespace Solrato.Platform20.Common.Services
{
	public interface IProgressService
	{
		event EventHandler<ProgressShowEventArgs> ShowRequested;
		event EventHandler CloseRequested;
		event EventHandler<ProgressUpdateEventArgs> UpdateRequested;
		event EventHandler UpdateIndeterminateRequested;
		event EventHandler CancelRequested;

		void Show(string title, string content, bool isCancelVisible = false);
		void Close();
		void Update(double percent);
		void UpdateIndeterminate();
		void Cancel();

		bool IsCanceled { get; }
		bool AllowClose { get; set; }
	}
}
