using System;
using System.Windows.Threading;
using System.Windows.Forms;

namespace Solrato.Platform20.Control.MethodRun
{
	#region Class MethodTraceItem

	/// <summary>
	/// One line of a method trace whose state changes are raised to each handler on that handler's
	/// own UI thread where one can be found.
	/// </summary>
	public class MethodTraceItem
	{
		#region Properties

		/// <summary>
		/// Holds the line id of the trace item.
		/// </summary>
		public string Line { get; private set; }


		/// <summary>
		/// The current state of the trace item.
		/// </summary>
		private MethodTraceState _state;

		/// <summary>
		/// Holds the state of the trace item.
		/// </summary>
		public MethodTraceState State
		{
			get => _state;

			internal set 
			{ 
				// Setting the same state again raises no event, so handlers only see real
				// transitions.
				if (value != _state)
				{
					_state = value;
					OnStateChanged();
				}
			}
		}
		#endregion

		#region Construction

		/// <summary>
		/// Initializes the <see cref="Solrato.Platform20.Control.MethodRun.MethodTraceItem"/> class.
		/// </summary>
		/// <param name="line">Text representation of the line.</param>
		internal MethodTraceItem(string line) : 
			this(line, MethodTraceState.NotStarted)
		{ }

			
		/// <summary>
		/// Initializes the <see cref="Solrato.Platform20.Control.MethodRun.MethodTraceItem"/> class.
		/// </summary>
		/// <param name="line">Text representation of the line.</param>
		/// <param name="state ">State of line.</param>
		internal MethodTraceItem(string line, MethodTraceState state)
		{
			Line = line;
			// Goes through the setter, but _state starts at its default value, so a state equal to
			// that default raises nothing here; no handler can be attached yet in any case.
			State = state;
		}

		#endregion

		#region Events / Invocations

		/// <summary />
		public event EventHandler StateChanged;

		private void OnStateChanged()
		{
			// wpf and winforms event handling to support different thread control updates.
			EventHandler handler = StateChanged;
			// One argument array is shared by every handler, including ones posted to run later.
			object[] args = new object[] { this, new System.EventArgs() };

			// Walk through the list of delegates (aka handlers)
			if (handler == null) return;

			// Each handler is dispatched on its own, so handlers on different threads each get a
			// marshalled call.
			foreach (Delegate del in handler.GetInvocationList())
			{
				// WPF handlers are recognised by their target; static handlers have a null target
				// and are called directly.
				var heObj = del.Target as DispatcherObject;
				if (heObj != null)
				{
					//see if we can get a dispatcher to this object we want to call back
					Dispatcher dispatcher = heObj.Dispatcher;

					// A handler on another dispatcher's thread is posted without waiting, so it
					// may run after this method returns.
					if (dispatcher.CheckAccess() == false)
					{
						//they are on a different worker thread than us so they
						//are considered "Unsafe".  we need to call them async 
						//using their dispatcher (so their worker thread executes them for us)
						//since we don't care to wait for the results we will use
						//the BeginInvoke (or "post" the delegate to their message queue)
						dispatcher.BeginInvoke(del, args);

						continue; //we called BeginInvoke (done) so continue to the next

					}
				}
				else
				{
					// A handler whose target is a WinForms control (including a Form) is
					// marshalled to that control's thread.
					var c = del.Target as System.Windows.Forms.Control;
					if (c != null && c.InvokeRequired)
					{
						c.BeginInvoke(del, args);
						continue;
					}
				}
				// Reached for handlers on the current thread or with no thread affinity, which run
				// synchronously in list order.
				del.DynamicInvoke(args);
			}
		}

		#endregion
	}

	#endregion
}
