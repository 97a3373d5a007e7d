using System;
using System.Collections.Generic; 
using System.Security.Permissions;
using System.Windows;
using System.Windows.Input;
using Mimera.GALSATIX.Chart.ExceptionAndResources;
using Microsoft.Win32;

namespace Mimera.GALSATIX.Chart.ChartNavigation
{
    /// <summary>
    /// Class that has listing of all the custom commands
    /// that can be used on a chart control
    /// </summary>
    internal class CustomChartCommands : IChartElement, IDisposable
    {
        #region Public Read Only Class Refrences for Commands
        /// <summary>
        /// List of CommandBindings for removal
        /// </summary>
        readonly List<CommandBinding> addedBindings;

        /// <summary>
        /// Duplicate reference of the chart to save the type conversions
        /// </summary>
        IChartControlInternal chart;
        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public CustomChartCommands()
        {
            this.addedBindings = new List<CommandBinding>();
        }
        #region IScreenExtension Members
        /// <inheritdoc />
        public virtual IChartControl Chart 
        {
            get { return this.chart; }
        }

        #endregion

        #region IChartElement Members

        /// <inheritdoc />
        public virtual void OnChartAttached(IChartControl chartParam)
        {
            // A chart that does not implement IChartControlInternal leaves the field null, and
            // InitCommands then registers nothing.
            this.chart = chartParam as IChartControlInternal;
            this.InitCommands();
        }

        /// <inheritdoc />
        public virtual void OnChartDetaching()
        {
            // Only bindings added by this element are removed, so bindings added by others on the
            // same chart are kept.
            foreach (CommandBinding commandBinding in this.addedBindings)
            {
                ((UIElement)this.chart).CommandBindings.Remove(commandBinding); 
            }
            this.addedBindings.Clear(); 
            this.chart = null;
        }
        #endregion

        #region Commands

        /// <summary>
        /// Creates and initializes commands.
        /// </summary>
        private void InitCommands()
        {
            // A failed cast in OnChartAttached ends here without an exception, which leaves the
            // chart without these commands.
            if (this.chart == null)
            {
                return;
            }

            // Each binding is added to the chart and also recorded, so OnChartDetaching can remove
            // exactly these bindings. Scale and Labels get no binding here, so their menu items
            // stay disabled unless another element binds them.
            CommandBinding copyChartSnapshot = new CommandBinding(ChartControlCommands.CopyChartSnapshot, 
                                                new ExecutedRoutedEventHandler(this.CopyChartSnapshotExecute), 
                                                new CanExecuteRoutedEventHandler(this.CopyChartSnapshotCanExecute));
            this.AddBinding(copyChartSnapshot);

            CommandBinding saveScreenShot = new CommandBinding(ChartControlCommands.SaveChartSnapshot, 
                                            new ExecutedRoutedEventHandler(this.SaveScreenshotExecute),
                                            new CanExecuteRoutedEventHandler(this.SaveScreenshotCanExecute));
            this.AddBinding(saveScreenShot);

            // Only the undo command is bound; cutting itself is not bound here.
            CommandBinding cutChartCurves = new CommandBinding(ChartControlCommands.UndoCutChartCurves, 
                                      new ExecutedRoutedEventHandler(this.UndoCutChartCurvesExecute), 
                                      new CanExecuteRoutedEventHandler(this.UndoCutChartCurvesCanExecute));
            this.AddBinding(cutChartCurves);

            CommandBinding exportCurves = new CommandBinding(ChartControlCommands.ExportChartGraph,
                                        new ExecutedRoutedEventHandler(this.ExportCurvesExecute),
                                        new CanExecuteRoutedEventHandler(this.ExportCurvesCanExecute));
            this.AddBinding(exportCurves);

            CommandBinding legendVisibility = new CommandBinding(ChartControlCommands.ChartLegendControl,
                                new ExecutedRoutedEventHandler(this.LegendExecute),
                                new CanExecuteRoutedEventHandler(this.LegendCanExecute));
            this.AddBinding(legendVisibility);

            CommandBinding gridLineVisibility = new CommandBinding(ChartControlCommands.ChartGridLineControl, 
                                                new ExecutedRoutedEventHandler(this.GridlinesVisibilityExecute),
                                                new CanExecuteRoutedEventHandler(this.GridlinesVisibilityCanExecute));
            this.AddBinding(gridLineVisibility);

        }

        /// <summary>
        /// Adds a given binding to chart and adds it to a list 
        /// of commandBindings associated with GalsatixChart
        /// </summary>
        /// <param name="binding">Binding to be added.</param>
        private void AddBinding(CommandBinding binding)
        {
            ((UIElement)this.chart).CommandBindings.Add(binding);
            // Recording the binding after adding it keeps the list in step with what is actually
            // on the chart.
            this.addedBindings.Add(binding);
        }

        #region CopyChartSnapshot
        /// <summary>
        /// Action to be taken for screenshot take command.
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        private void CopyChartSnapshotExecute(object target, ExecutedRoutedEventArgs e)
        {
            this.chart.CopyChartToClipboard(SnapshotTypes.Complete);
            e.Handled = true;
        }

        /// <summary>
        /// Queries whether a command can execute or not.
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        private void CopyChartSnapshotCanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        #endregion
        /// <summary>
        /// Gets the save screenshot property.
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags)]
        private void SaveScreenshotExecute(object target, ExecutedRoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            // The filter order sets FilterIndex 1 to BMP. The format is taken from the extension
            // of the chosen file name, not from the selected filter.
            dlg.Filter = "BMP (*.bmp)|*.bmp|PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|XPS (*.xps)|*.xps|XAML (*.xaml)|*.xaml";
            dlg.FilterIndex = 1;
            if (dlg.ShowDialog() == true)
            {
                string fileName = dlg.FileName; 
                try
                {
                    string strExtention = System.IO.Path.GetExtension(fileName);
                    if(strExtention != null)
                    {
                        // GetExtension returns the extension with its leading dot, for example
                        // ".png", so trimming gives "png" for the lookup.
                        string format = strExtention.TrimStart(new[] { '.' });
                        this.chart.SaveScreenshot(fileName, ChartSnapshotHelper.GetEnumForExtension(format));
                    }
                }
                catch (ArgumentNullException argEx)
                {
                    LoggerProvider.Logger.Error(argEx.ToString(), argEx);
                    ExceptionMessageHandler.ShowMessage(argEx.Message);
                }
                // The event is marked handled only when the dialog was confirmed, so a cancelled
                // dialog leaves it unhandled.
                e.Handled = true; 
            }
        }

        /// <summary>
        /// Verifies if command can be executed or not
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        private void SaveScreenshotCanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true; 
        }

        /// <summary>
        /// Action to be taken for "UndoCut".
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        private void UndoCutChartCurvesExecute(object target, ExecutedRoutedEventArgs e)        
        {                                  
            this.chart.UndoCut();            
            e.Handled = true;                
        } 

        /// <summary>
        /// Queries whether a command can execute or not.
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        private void UndoCutChartCurvesCanExecute(object target, CanExecuteRoutedEventArgs e)
        {           
            e.CanExecute = true;               
        } 

        /// <summary>
        /// Gets the export the chart data
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        private void ExportCurvesExecute(object target, ExecutedRoutedEventArgs e)
        {
            this.chart.ExportChartValidData();
            e.Handled = true;
        }

        /// <summary>
        /// Queries whether a command can execute or not.
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        private void ExportCurvesCanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Used to show or hide the Legend 
        /// depend upon the Command value
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        private void LegendExecute(object target, ExecutedRoutedEventArgs e)
        {
            // ShowDialog blocks until the user closes the dialog, so e.Handled is set only
            // afterwards.
            LegendDialogBox legendDialogBox = new LegendDialogBox(this.chart);
            legendDialogBox.ShowDialog();
            e.Handled = true;
        }

        /// <summary>
        /// Queries whether the legend command can execute.
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        private void LegendCanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Used to show or hide the GridLines 
        /// depend upon the Command value
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        private void GridlinesVisibilityExecute(object target, ExecutedRoutedEventArgs e)
        {
            // The drawing handler is cast to the internal interface, so a handler of another type
            // reaches the dialog as null.
            GridLinesDialogBox gridLinesDialogBox = new GridLinesDialogBox(this.chart.DrawingHandler as IUIDrawingHandlerInternal);
            gridLinesDialogBox.ShowDialog();
            e.Handled = true;
        }

        /// <summary>
        /// Checks to see if it is okay to show or hide the 
        /// Gridlines 
        /// </summary>
        /// <param name="target">Target of the action</param>
        /// <param name="e">Event Args</param>
        private void GridlinesVisibilityCanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            IUIDrawingHandlerInternal drawingHandler = this.chart.DrawingHandler as IUIDrawingHandlerInternal;
            // CanExecute defaults to false, so the gridlines item is disabled until the drawing
            // handler is internal and has at least one Cartesian axis.
            if (drawingHandler != null && drawingHandler.ChartContainer.CartesianAxes.Count > 0)
            {
                e.CanExecute = true;
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary> 
        /// Reference variable to hold information on the disposed state.
        /// </summary>
        protected bool Disposed;

        /// <summary> 
        /// Dispose Pattern implementation . 
        /// </summary> 
        public virtual void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Custom Dispose function to dispose the control.
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether the control has to be disposed or not.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return at once; there is nothing else to release.
            lock (this)
            {
                if (this.Disposed == true)
                {
                    return;
                }

                this.Disposed = true;
            }
        }
        #endregion
    }
}
