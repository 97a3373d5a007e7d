/*
 * Attaches to an ItemsControl without adding any behavior of its own.
 */
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    public class ItemsControlDummyBehavior : Behavior<ItemsControl>
    {
    }
}
