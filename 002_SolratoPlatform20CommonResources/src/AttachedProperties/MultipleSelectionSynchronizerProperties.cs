using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
	/// <summary>
	/// This class provides attachable Properties to bind the SelectedItems property of a MultiSelector control
	/// (DataGrid, ListBox, ..) to any IList of a ViewModel.
	/// Both lists stay synchronized with each other.
	/// </summary>
	public static class MultipleSelectionSynchronizerProperties
	{
		public static readonly DependencyProperty SynchronizedSelectedItems = DependencyProperty.RegisterAttached(
			"SynchronizedSelectedItems", typeof(IList), typeof(MultipleSelectionSynchronizerProperties),
			new PropertyMetadata(null, OnSynchronizedSelectedItemsChanged));

		private static readonly DependencyProperty SynchronizationManagerProperty =
			DependencyProperty.RegisterAttached("SynchronizationManager", typeof(SynchronizationManager),
			typeof(MultipleSelectionSynchronizerProperties), new PropertyMetadata());



		public static IList GetSynchronizedSelectedItems(DependencyObject dependencyObject)
		{
			if (dependencyObject == null)
			{
				throw new ArgumentNullException("dependencyObject");
			}
			return (IList)dependencyObject.GetValue(SynchronizedSelectedItems);
		}

		public static void SetSynchronizedSelectedItems(DependencyObject dependencyObject, IList value)
		{
			if (dependencyObject == null)
			{
				throw new ArgumentNullException("dependencyObject");
			}
			dependencyObject.SetValue(SynchronizedSelectedItems, value);
		}

		private static SynchronizationManager GetSynchronizationManager(DependencyObject dependencyObject)
		{
			return (SynchronizationManager)dependencyObject.GetValue(SynchronizationManagerProperty);
		}

		private static void SetSynchronizationManager(DependencyObject dependencyObject,
			SynchronizationManager value)
		{
			dependencyObject.SetValue(SynchronizationManagerProperty, value);
		}

		private static void OnSynchronizedSelectedItemsChanged(DependencyObject dependencyObject,
			DependencyPropertyChangedEventArgs e)
		{
			// A previous non-null value may have a manager synchronizing; if so it is stopped
			// before anything else so the old list stops receiving changes.
			if (e.OldValue != null) // Unregister the SelectionChanged handler from the previous instance.
			{
				GetSynchronizationManager(dependencyObject)?.StopSynchronizing();
				SetSynchronizationManager(dependencyObject, null);
			}

			var synchronizedSelectedItems = e.NewValue as IList;
			var multiSelector = dependencyObject as Selector;
			// A list set on a non-Selector is stored without effect.
			if (synchronizedSelectedItems != null && multiSelector != null)
			{
				var synchronizationManager = GetSynchronizationManager(dependencyObject);
				if (synchronizationManager == null)
				{
					synchronizationManager = new SynchronizationManager(multiSelector);
					SetSynchronizationManager(dependencyObject, synchronizationManager);
				}
				// A new synchronizer is built on every assignment, so the bound list is paired
				// with the control's current SelectedItems.
				synchronizationManager.StartSynchronizingList();
			}
		}

		/// <summary>
		/// This private class contains the logic for the synchronization of the given collection(s).
		/// </summary>
		private class SynchronizationManager
		{
			private readonly Selector _multiSelector;
			private MultipleSelectListSynchronizer _synchronizer;

			internal SynchronizationManager(Selector selector)
			{
				_multiSelector = selector;
			}

			public void StartSynchronizingList()
			{
				var synchronizedSelectedItems = GetSynchronizedSelectedItems(_multiSelector);
				if (synchronizedSelectedItems != null)
				{
					_synchronizer = new MultipleSelectListSynchronizer(GetSelectedItemsCollection(_multiSelector),
						synchronizedSelectedItems);
					_synchronizer.StartSynchronizing();
				}
			}

			public void StopSynchronizing()
			{
				// Called only after a start; if the list was null when starting, nothing was
				// created to stop.
				_synchronizer.StopSynchronizing();
			}

			public static IList GetSelectedItemsCollection(Selector selector)
			{
				if (selector is MultiSelector multiSelector)
				{
					return multiSelector.SelectedItems;
				}

				if (selector is ListBox listBox)
				{
					return listBox.SelectedItems;
				}

				throw new InvalidOperationException("Target object has no Selected Items property to bind.");
			}
		}
	}
}
