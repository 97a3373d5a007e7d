/*
 * Wraps another ICommand so that running it shows an indeterminate progress display, executes the
 * wrapped command on a thread-pool thread and closes the display afterwards. CanExecute and
 * CanExecuteChanged pass straight through to the wrapped command.
 */
using System.Threading;
using System.Threading.Tasks;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Common.Commands
{
	public class ProgressShowingCommand : System.Windows.Input.ICommand
	{
		private readonly System.Windows.Input.ICommand _wrappedCommand;
		private readonly IProgressService _progressService;
		private readonly string _progressTitle;
		private readonly string _progressContent;

		public ProgressShowingCommand(System.Windows.Input.ICommand wrappedCommand, IProgressService progressService, string progressTitle, string progressContent = "")
		{
			_wrappedCommand = wrappedCommand;
            _progressService = progressService;
			_progressTitle = progressTitle;
			_progressContent = progressContent;
		}

		public bool CanExecute(object parameter)
		{
			return _wrappedCommand.CanExecute(parameter);
		}

		public async void Execute(object parameter)
		{
			try
			{
				_progressService.Show(_progressTitle, _progressContent, false);
				_progressService.UpdateIndeterminate();

				// The wrapped command runs off the calling thread, so it must not touch
				// thread-bound UI objects directly; Execute returns to its caller at this await.
				await Task.Run(() =>
				{
					Thread.Sleep(10);
					_wrappedCommand.Execute(parameter);
				});
			}
			finally
			{
				// Runs whether the wrapped command finishes or throws; an exception is then raised
				// on the captured synchronization context, not returned to the caller of this
				// async void method.
				_progressService.Close();
			}
		}

		/// <summary>
		/// Subscribers attach directly to the wrapped command's event, so its raises reach them
		/// unchanged.
		/// </summary>
		public event System.EventHandler CanExecuteChanged
		{
			add { _wrappedCommand.CanExecuteChanged += value; }
			remove { _wrappedCommand.CanExecuteChanged -= value; }
		}
	}
}
