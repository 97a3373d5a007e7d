/*
 * Places the HTML view of a RunResultToolViewModel inside ContainingGrid and disposes the view
 * model when the owning window closes. The same setup runs on Loaded and again on every
 * DataContext change, so a new view model's HtmlView replaces whatever the grid held before. Setup
 * first hooks the parent window's Closing event. It then takes the HTML element out of any Grid it
 * sits in, because a WPF element can have only one visual parent, and adds it to ContainingGrid.
 * On Closing, the current view model is disposed unless an earlier handler has already cancelled
 * the close.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;

namespace Solrato.Platform20.Control.ApplicationManagement.Views
{
        public partial class RunResultToolView : UserControl
        {
                         public RunResultToolView()
                        {
                                InitializeComponent();
                                Loaded +=RunResultToolView_Loaded;         
                                // Covers DataContext swaps that happen after the control is
                                // already loaded, when Loaded does not fire again.
                                DataContextChanged +=RunResultToolView_DataContextChanged;     
                        }

                        void RunResultToolView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
                        {
                                // Passes a null sender and null args, because the handler reads
                                // neither of them.
                                RunResultToolView_Loaded(null, null);
                        }


                        private void RunResultToolView_Loaded(object sender, RoutedEventArgs e)
                        {
                                var parentWindow = Window.GetWindow(this);
                                if (parentWindow != null)
                                {
                                        // Each run adds another Closing subscription, so repeated
                                        // loads or DataContext changes attach the handler to the
                                        // same window more than once.
                                        parentWindow.Closing += RunResultToolView_Closing;
                                }

                                var vm = DataContext as RunResultToolViewModel;
                                if (vm == null)
                                {
                                        return;
                                }

                                // If HtmlView is not a FrameworkElement, the method returns here
                                // and the grid keeps its current content.
                                var frameworkElement = vm.HtmlView as FrameworkElement;

                                if (frameworkElement == null)
                                {
                                        return;
                                }
                                frameworkElement.VerticalAlignment = VerticalAlignment.Stretch;

                                // Only a Grid parent is detached here. Adding an element that
                                // still has a visual parent throws.
                                var parent = VisualTreeHelper.GetParent(frameworkElement) as Grid;
                                if (parent != null)
                                        parent.Children.Remove(frameworkElement);
                                // Clearing the grid removes any earlier HTML element, so the grid
                                // ends up with exactly one child.
                                if (ContainingGrid.Children.Count != 0)
                                        ContainingGrid.Children.Clear();
                                ContainingGrid.Children.Add(frameworkElement);
                                // Forces a measure pass and a synchronous layout so the newly
                                // added element is sized right away.
                                this.InvalidateMeasure();
                                this.UpdateLayout();
                        }
                         private void RunResultToolView_Closing(object sender, System.ComponentModel.CancelEventArgs e)
                        {
                                // Skips disposal when another handler has cancelled the close,
                                // because the window stays open and the view is still in use.
                                if (e.Cancel)
                                {
                                        return;
                                }

                                //release any resource associated with html view when window is about to be closed.
                              if (DataContext is RunResultToolViewModel vm)
                                {
                                        vm.Dispose();
                                }
                        }
         }
}
