using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using System;
using System.Threading;

namespace Solrato.Platform20.Control.InstrumentManagement.Interfaces
{
	/// <summary>
	/// Defines an asynchronous instrument activity.
	/// </summary>
	public interface IInstrumentActivityInternals : IInstrumentActivity, IDisposable
	{
		/// <summary>
		/// Gets the event will be set (signaled) after the activity
		/// is done doing its job. After this point, thread ending etc is
		/// performed in the background but the instrument is already available
		/// for other uses.
		/// <para />
		/// Do not cast the result of this method to EventWaitHandle.
		/// </summary>
		WaitHandle ReadyEvent { get; }

		/// <summary>
		/// Gets the system thread reference.
		/// </summary>
		Thread BackgroundThread { get; }

		/// <summary>
		/// Initializes the instrument asynchronous operation.
		/// </summary>
		/// <param name="connectionState">Current connection state of the instrument manager, in case
		/// an individual module connection fails.</param>
		/// <param name="chipState">Current chip state of the instrument manager, in case an
		/// individual module connection fails.</param>
		void StartAsBackgroundThread(ConnectionState connectionState, ChipState chipState);

		/// <summary>
		/// Gets boolean value indicating whether the process is active.
		/// </summary>
		bool IsReady { get; }

		/// <summary>
		/// Gets the requirements that need to be fulfilled before this
		/// activity can be started.
		/// </summary>
		ActivityRequirements StartRequirements { get; }

		/// <summary>
		/// Checks if this activity can be started right now.
		/// </summary>
		/// <param name="connectionState">Current connection state of the instrument.</param>
		/// <param name="chipState">Current chip state of the instrument.</param>
		/// <returns>True if this activity can be started, false if not.</returns>
		bool CanStart(ConnectionState connectionState, ChipState chipState);

		/// <summary>
		/// Starts synchronous operation, should call <see cref="StartAsBackgroundThread"/> first.
		/// If using an asynchronous activity, a thread will be created around the
		/// <see cref="RunActivityRootProcedure"/> call.
		/// </summary>
		void Start();

		/// <summary>
		/// Root procedure of the background thread.
		/// </summary>
		void RunActivityRootProcedure();

		/// <summary>
		/// Notifies the activity that it should abort as soon as possible.
		/// This method is always called right before <see cref="System.Threading.Thread.Abort()"/>
		/// is called, allowing for custom cleanup without using actual aborts.
		/// </summary>
		/// <param name="abortActivity">The abort activity aborting this activity</param>
		void Abort(IInstrumentActivityInternals abortActivity);

		/// <summary>
		/// Sends an instrument activity update to the UI.
		/// </summary>
		/// <param name="reason">The reason for sending an update</param>
		void SendInstrumentActivityUpdate(InstrumentActivityUpdateReason reason);
	}
}
