using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling
{
	/// <summary>
	/// Module that allows registering updates, e.g. to dependent shapes, and can enable hierarchical structures, separating sub shape dependencies,
	/// preventing sub shapes to register updates to super shapes but keeping the update graph total.
	/// </summary>
	public sealed class HierarchicalUpdateModule : IUpdateModule
	{
		private UpdateGraph<Trigger> Graph { get; }
		public string Prefix { get; }
		public bool IsDisposed { get; set; }

		public HierarchicalUpdateModule(string prefix)
			: this(null, prefix)
		{ }

		private List<Updater> RegisteredUpdaters { get; } = new List<Updater>();
		private List<HierarchicalUpdateModule> Children { get; } = new List<HierarchicalUpdateModule>();

		private HierarchicalUpdateModule(HierarchicalUpdateModule parent, string prefix)
		{
			// A child reuses its parent's graph, so the whole module tree shares one graph and its
			// triggers reach updaters registered in any module.
			Graph = parent?.Graph ?? new UpdateGraph<Trigger>();
			// Concatenation with a null parent prefix yields just the given prefix. For example,
			// root "Chart." with child "Axis." gives "Chart.Axis.".
			Prefix = parent?.Prefix + prefix;
		}

		/// <summary>
		/// Creates a child module that shares the same update graph as the parent.
		/// </summary>
		/// <param name="prefix">Child module prefix that is added to the parent prefix.</param>
		/// <returns>Child module.</returns>
		public IUpdateModule CreateChild(string prefix)
		{
			AssertNotDisposed();
			var child = new HierarchicalUpdateModule(this, prefix);
			Children.Add(child);
			return child;
		}

		/// <summary>
		/// Deregisters all registered dependencies, invoking the corresponding updaters one last time.
		/// </summary>
		public void DeregisterAllDependencies()
		{
			AssertNotDisposed();
			// This removes only the updaters registered through this module, then recurses, so
			// calling it on a parent clears the whole subtree.
			foreach (var updater in RegisteredUpdaters)
				Graph.RemoveUpdate(new UpdateAction<Trigger>(updater));
			RegisteredUpdaters.Clear();
			foreach (var child in Children)
				if (!child.IsDisposed)
					child.DeregisterAllDependencies();
		}

		/// <summary>
		/// Registers a method to be called if an update is triggered.
		/// </summary>
		/// <param name="triggers">Triggers that will trigger a call to the specified handler.</param>
		/// <param name="updater">Handler that will be called when the specified updates trigger an update.
		/// This is also guaranteed to be called once when registering.</param>
		/// <param name="triggeredUpdates">Updates triggered by the specified handler. Can be omitted.</param>
		public void RegisterUpdateDependency(IEnumerable<Trigger> triggers, Updater updater,
			 IEnumerable<Trigger> triggeredUpdates)
		{
			AssertNotDisposed();
			// Both trigger sequences are copied into arrays here, so later changes to the caller's
			// collections do not affect the graph.
			var action = new UpdateAction<Trigger>(updater, triggeredUpdates?.ToArray() ?? new Trigger[0]);
			Graph.AddUpdate(action, triggers.ToArray());
			// The updater is remembered for deregistration; registering the same updater twice
			// records it twice.
			RegisteredUpdaters.Add(updater);
		}

		/// <summary>
		/// Triggers the updates.
		/// </summary>
		/// <remarks>
		/// Each object in the array can either be a string that identifies a distinct update or can be an UpdateEventArgs that
		/// will describe e.g. which property was updated.
		/// This will also trigger the updaters for all properties that were triggered by the updaters of the specified updates.
		/// </remarks>
		/// <param name="updates"></param>
		public void Trigger(params Trigger[] updates)
		{
			// This goes to the shared graph, so updaters in parent and sibling modules can run
			// too.
			Graph.Update(updates);
		}

		/// <summary>
		/// Suspends all updates until a matching ResumeUpdates() call is issued.
		/// </summary>
		public void SuspendUpdates()
		{
			// Suspension is on the shared graph and so holds for every module in the tree.
			Graph.StartAccumulateUpdates();
		}

		/// <summary>
		/// Resumes updates that were suspended by a matching earlier SuspendUpdates() call..
		/// </summary>
		public void ResumeUpdates()
		{
			Graph.RunAccumulatedUpdates();
		}

		public void Dispose()
		{
			// Repeated calls do nothing.
			if (IsDisposed)
				return;

			DeregisterAllDependencies();
			// Children were already deregistered by the recursive call above; disposing them
			// repeats that on empty lists and marks them disposed.
			foreach (var child in Children)
				child.Dispose();
			Children.Clear();

			// This is set last because the calls above assert that the module is not yet disposed.
			IsDisposed = true;
		}

		private void AssertNotDisposed()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("Hierarchical Updater '" + Prefix + "'");
		}
	}
}
