// Stand-in for the unserved Microsoft.Xaml.Behaviors.Wpf library: the behaviors of one object, attached as they are added.
using System.Collections.ObjectModel;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public sealed class BehaviorCollection : Collection<Behavior>
    {
        internal BehaviorCollection(DependencyObject owner)
        {
            AssociatedObject = owner;
        }

        internal DependencyObject AssociatedObject { get; }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            // A behavior added twice is kept twice here. The library's collection throws
            // InvalidOperationException for a duplicate.
            item.Attach(AssociatedObject);
        }

        protected override void SetItem(int index, Behavior item)
        {
            this[index].Detach();
            base.SetItem(index, item);
            item.Attach(AssociatedObject);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var behavior in this)
                behavior.Detach();
            base.ClearItems();
        }
    }
}
