/*
 * TreeView whose new SelectedItem hides the read-only base property. Its getter reads the base
 * selection. Its setter writes a separate "SelectedItem" dependency property and raises
 * PropertyChanged. The SelectedItemChanged handler passes each base selection change through that
 * setter, so listeners are notified on every selection.
 */
using System.ComponentModel;
using System.Windows;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public class TreeViewWithSelectedItem : System.Windows.Controls.TreeView, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered under the name "SelectedItem" with a null default. The getter below does not
        /// read it.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register("SelectedItem", typeof(object),
            typeof(TreeViewWithSelectedItem), new PropertyMetadata(null));
        public event PropertyChangedEventHandler PropertyChanged;
        public new object SelectedItem
        {
            get
            {
                // Reads the TreeView's own selection, so a value set through this property does
                // not change what is returned.
                return GetValue(System.Windows.Controls.TreeView.SelectedItemProperty);
            }
            set
            {
                this.SetValue(SelectedItemsProperty, value);
                NotifyPropertyChanged("SelectedItem");
            }
        }
      
        public TreeViewWithSelectedItem() : base() 
        {
            this.SelectedItemChanged += TreeViewExtended_SelectedItemChanged;
        }

        private void TreeViewExtended_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.SelectedItem = base.SelectedItem;
        }
        
        private void NotifyPropertyChanged(string aPropertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(aPropertyName));
            }
        }
    }
}
