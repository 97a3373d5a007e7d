using System.Windows.Input;

namespace Mimera.GALSATIX.Chart.ChartNavigation
{
    /// <summary>
    /// Custom chart commands
    /// </summary>
    public static class ChartControlCommands
    {
        /// <summary>
        /// Gets the chartScale change property of Commands.
        /// The commadn will be used to Scale the chaer 
        /// </summary>
        public static RoutedUICommand ChartScaleChange
        {
            get
            {
                return ChartScaleChangeCommand;
            }
        }

        /// <summary>
        /// Gets the copyChartSnapshot property, returns the command.
        /// The command will be used to invoke Chart take snapshot response
        /// </summary>
        public static RoutedUICommand CopyChartSnapshot
        {
            get
            {
                return CopyChartSnapshotCommand;
            }
        }

        /// <summary>
        /// Gets the saveChartSnapshot Property, Returns the command.
        /// The command will be used to invoke the save as dialog to 
        /// save a graph as a picture.
        /// </summary>
        public static RoutedUICommand SaveChartSnapshot
        {
            get
            {
                return SaveChartSnapshotCommand;
            }
        }

        /// <summary>
        /// Gets the exportChartGraph propert. Return the command.
        /// The command is used to invoke the export curve data 
        /// response.
        /// </summary>
        public static RoutedUICommand ExportChartGraph
        {
            get
            {
                return ExportChartGraphCommand;
            }
        }

        /// <summary>
        /// Gets the ChartGridLineControl. Returns the command.
        /// The command is used to invoke the control to 
        /// show or hide graph gridlines.
        /// </summary>
        public static RoutedUICommand ChartGridLineControl
        {
            get
            {
                return ChartgridLineControlCommand;
            }
        }


        /// <summary>
        /// Gets the showHideLabels Property. Return the command.
        /// The command is used to invoke the control to show or 
        /// hide labels.
        /// </summary>
        public static RoutedUICommand ChartLabelsControl
        {
            get
            {
                return ChartLabelsControlCommand;
            }
        }

        /// <summary>
        /// Gets the 'chartLegendControl' property. Returns the command.
        /// The command is used to invoke the response the chart 
        /// legend. (show or hide)
        /// </summary>
        public static RoutedUICommand ChartLegendControl
        {
            get
            {
                return ChartLegendControlCommand;
            }
        }

        public static RoutedUICommand CutChartCurves
        {
            get
            {
                return CutChartCurvesCommand;
            }
        }
        public static RoutedUICommand UndoCutChartCurves
        {
            get
            {
                return UndoCutChartCurvesCommand;
            }
        }

        #region Private Methods
        /// <summary>
        /// Private helper function used to create the command.
        /// </summary>
        /// <param name="name"> Takes in a Name string.</param>
        /// <returns> Returns a Routed UI Command object.</returns>
        private static RoutedUICommand CreateCommand(string name)
        {
            // The same string is used as the text and the name; it is the text a menu item shows
            // when it has no header of its own.
            return new RoutedUICommand(name, name, typeof(ChartControlCommands));
        }

        /// <summary>
        /// Private helper function used to create a routedUI command
        /// with specified input gestures.
        /// </summary>
        /// <param name="name"> Takes in a Name string.</param>
        /// <param name="gestures"> Takes in a Input gestures.</param>
        /// <returns> Returns a Routed UI Command object.</returns>
        private static RoutedUICommand CreateCommandWithParams(string name, params InputGesture[] gestures)
        {
            return new RoutedUICommand(name, name, typeof(ChartControlCommands), new InputGestureCollection(gestures));
        }
        #endregion

        // Maintains the constant references for commands on chart.
        private static readonly RoutedUICommand ChartScaleChangeCommand = CreateCommand("chartScaleChange");
        private static readonly RoutedUICommand CopyChartSnapshotCommand = CreateCommand("copyChartSnapshot");
        private static readonly RoutedUICommand SaveChartSnapshotCommand = CreateCommand("saveChartSnapshot");
        private static readonly RoutedUICommand ExportChartGraphCommand = CreateCommand("exportChartGraph");
        private static readonly RoutedUICommand ChartgridLineControlCommand = CreateCommand("chartgridLineControl");
        private static readonly RoutedUICommand ChartLabelsControlCommand = CreateCommand("chartLabelsControl");
        private static readonly RoutedUICommand ChartLegendControlCommand = CreateCommand("chartLegendControl");
        /// <summary>
        /// The gesture is part of the command itself, so Ctrl+X reaches any element that has a
        /// binding for it; no binding for this command is registered by CustomChartCommands.
        /// </summary>
        private static readonly RoutedUICommand CutChartCurvesCommand = CreateCommandWithParams("cutChartCurves", new KeyGesture(Key.X, ModifierKeys.Control));
        /// <summary>
        /// Ctrl+Z runs UndoCut through the binding in CustomChartCommands whenever keyboard focus
        /// is inside the chart.
        /// </summary>
        private static readonly RoutedUICommand UndoCutChartCurvesCommand = CreateCommandWithParams("undoCutChartCurves", new KeyGesture(Key.Z, ModifierKeys.Control));

    }
}
