using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling
{
	/// <summary>
	/// Graph of update actions, each registered on triggers and naming the triggers it raises in turn.
	/// Triggering runs every action reached, each once, in dependency order; while updates are
	/// accumulated, triggers are collected and run together when the last accumulation ends.
	/// </summary>
	public sealed class UpdateGraph<TTrigger>
	{
		private readonly List<KeyValuePair<UpdateAction<TTrigger>, TTrigger[]>> _registrations = new List<KeyValuePair<UpdateAction<TTrigger>, TTrigger[]>>();
		private readonly List<TTrigger> _pendingTriggers = new List<TTrigger>();
		private readonly List<UpdateAction<TTrigger>> _pendingActions = new List<UpdateAction<TTrigger>>();
		private readonly HashSet<UpdateAction<TTrigger>> _waiting = new HashSet<UpdateAction<TTrigger>>();
		private int _accumulations;
		private bool _running;

		/// <summary>
		/// Registers the action on the triggers and runs it once.
		/// </summary>
		public void AddUpdate(UpdateAction<TTrigger> action, params TTrigger[] triggers)
		{
			_registrations.Add(new KeyValuePair<UpdateAction<TTrigger>, TTrigger[]>(action, triggers));
			_pendingActions.Add(action);
			RunPending();
		}

		/// <summary>
		/// Removes every registration of the action's updater and invokes that updater one last time.
		/// </summary>
		public void RemoveUpdate(UpdateAction<TTrigger> action)
		{
			if (_registrations.RemoveAll(r => r.Key.Updater.Equals(action.Updater)) > 0)
			{
				action.Invoke();
			}
		}

		public void Update(params TTrigger[] triggers)
		{
			// A trigger raised while its actions are already waiting to run in this pass adds nothing.
			_pendingTriggers.AddRange(triggers.Where(t => !ActionsOn(t).All(_waiting.Contains)));
			RunPending();
		}

		public void StartAccumulateUpdates()
		{
			_accumulations++;
		}

		public void RunAccumulatedUpdates()
		{
			_accumulations = Math.Max(0, _accumulations - 1);
			RunPending();
		}

		private IEnumerable<UpdateAction<TTrigger>> ActionsOn(TTrigger trigger)
		{
			return _registrations.Where(r => r.Value.Contains(trigger)).Select(r => r.Key);
		}

		private void RunPending()
		{
			if (_running || _accumulations > 0)
			{
				return;
			}

			_running = true;
			try
			{
				while (_pendingTriggers.Count > 0 || _pendingActions.Count > 0)
				{
					var order = Order(_pendingActions.Concat(_pendingTriggers.SelectMany(ActionsOn)));
					_pendingActions.Clear();
					_pendingTriggers.Clear();
					_waiting.UnionWith(order);
					foreach (var action in order)
					{
						_waiting.Remove(action);
						if (_registrations.Any(r => r.Key == action))
						{
							Invoke(action);
						}
					}
				}
			}
			catch
			{
				_pendingActions.Clear();
				_pendingTriggers.Clear();
				throw;
			}
			finally
			{
				_waiting.Clear();
				_running = false;
			}
		}

		private static void Invoke(UpdateAction<TTrigger> action)
		{
			try
			{
				action.Invoke();
			}
			catch (Exception e) when (!(e is UpdatePropagationException))
			{
				throw new UpdatePropagationException("Update '" + action.Updater.Method.Name + "' failed.", e);
			}
		}

		/// <summary>
		/// The given actions and all actions their triggered updates reach, each after the actions
		/// that trigger it; ties and cycles keep the order of registration.
		/// </summary>
		private List<UpdateAction<TTrigger>> Order(IEnumerable<UpdateAction<TTrigger>> start)
		{
			var reached = new HashSet<UpdateAction<TTrigger>>();
			var open = new Queue<UpdateAction<TTrigger>>(start);
			while (open.Count > 0)
			{
				var action = open.Dequeue();
				if (reached.Add(action))
				{
					foreach (var next in action.TriggeredUpdates.SelectMany(ActionsOn))
					{
						open.Enqueue(next);
					}
				}
			}

			var remaining = _registrations.Select(r => r.Key).Where(reached.Contains).Distinct().ToList();
			remaining.AddRange(reached.Where(a => !remaining.Contains(a)));
			var order = new List<UpdateAction<TTrigger>>();
			while (remaining.Count > 0)
			{
				var ready = remaining.FirstOrDefault(a => !remaining.Any(other => other != a && other.TriggeredUpdates.SelectMany(ActionsOn).Contains(a)))
					?? remaining[0];
				order.Add(ready);
				remaining.Remove(ready);
			}

			return order;
		}
	}
}
