/*
 * Declares the bindable settings of a side panel user control: an ActionBar element, a Header
 * string that defaults to empty, and two flags, IsExpandRight and IsExpanded, that both default to
 * true. The code-behind holds no logic beyond loading its component, and none of the properties
 * has a change callback, so this class itself reacts to no value change.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Components
{
    public partial class ExpandableSidePanel : UserControl
    {
        public static readonly DependencyProperty ActionBarProperty =
            DependencyProperty.Register("ActionBar", typeof (FrameworkElement), typeof (ExpandableSidePanel), new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof (string), typeof (ExpandableSidePanel), new PropertyMetadata(""));

        public static readonly DependencyProperty IsExpandRightProperty =
            DependencyProperty.Register("IsExpandRight", typeof(bool), typeof(ExpandableSidePanel),
                                        new PropertyMetadata(true));

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof (bool), typeof (ExpandableSidePanel), new PropertyMetadata(true));

        public FrameworkElement ActionBar
        {
            get { return (FrameworkElement)GetValue(ActionBarProperty); }
            set { SetValue(ActionBarProperty, value); }
        }

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public bool IsExpandRight
        {
            get { return (bool)GetValue(IsExpandRightProperty); }
            set { SetValue(IsExpandRightProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public ExpandableSidePanel()
        {
            InitializeComponent();
        }
    }
}
