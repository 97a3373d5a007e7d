/*
 * Code-behind that passes two data grid events to the RunOverlayViewModel in DataContext. A left
 * mouse press marks manual scrolling as active. A scroll change with vertical movement hands its
 * event args to ResetCycleScrollbar.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;

namespace Solrato.Platform20.Control.ApplicationManagement.Views
{
    public partial class RunOverlayView : UserControl
    {
        public RunOverlayView()
        {
            InitializeComponent();
        }
        
        
        private void DataGridWithAutomationSupport_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ((RunOverlayViewModel)DataContext).SetManualScrollingActive();
        }
        private void DataGridWithAutomationSupport_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Scrolls with no vertical movement, such as horizontal-only ones, report a
            // VerticalChange of 0 and stop here.
            if (e.VerticalChange == 0)
            {
                return;
            }
            if ((RunOverlayViewModel) DataContext != null)
            {
                ((RunOverlayViewModel)DataContext).ResetCycleScrollbar(e);    
            }
            
        }
    }
}
