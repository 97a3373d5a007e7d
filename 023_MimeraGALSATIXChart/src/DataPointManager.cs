using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Provides methods to manage collections of DataPointMarker objects.
    /// </summary>
    public class DataPointManager
    {
        #region --- Constructor ---

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPointManager"/> class.
        /// </summary>
        /// <param name="activePointsList">The collection of active points.</param>
        /// <param name="lstPointsToSelect">The list of points to be selected.</param>
        /// <param name="markerHighlightStyle">The marker highlight style.</param>
        /// <param name="markerSelectionStyle">The marker selection style.</param>
        /// <param name="chart">The chart.</param>
        /// <param name="axisXUnitName">Name of the X Axis Unit.</param>
        /// <param name="axisYUnitName">Name of the Y Axis Unit.</param>
        /// <exception cref="System.ArgumentNullException">markerHighlightStyle</exception>
        public DataPointManager(ObservableCollection<DataPointMarker> activePointsList, List<Point> lstPointsToSelect, PointStyle markerHighlightStyle,
                                PointStyle markerSelectionStyle, IChartControl chart, AxisUnitName axisXUnitName, AxisUnitName axisYUnitName)
        {
            // The highlight style is checked before any field is assigned, so a null here leaves
            // no partly built manager; the selection style is checked only later, after the
            // highlight copy.
            if (markerHighlightStyle == null)
                throw new ArgumentNullException("markerHighlightStyle");

            this.activePointsCollection = activePointsList;
            this.listToSelect = lstPointsToSelect;
            this.chart = chart;
            this.YAxisUnitName = axisYUnitName;
            this.XAxisUnitName = axisXUnitName;
            this.SelectedDataPoints = new ObservableCollection<DataPointMarker>();
            // Values are copied into a private style instance rather than keeping the caller's
            // object, so later edits to the argument do not reach markers created here.
            this.markerHighlightStyle.Brush = markerHighlightStyle.Brush;
            this.markerHighlightStyle.Pen = markerHighlightStyle.Pen;
            this.markerHighlightStyle.Size = markerHighlightStyle.Size;
            this.markerHighlightStyle.Style = markerHighlightStyle.Style;
            this.markerHighlightStyle.Visibility = markerHighlightStyle.Visibility;

            // This check runs after the highlight style was copied; a null selection style still
            // throws, but only once the other fields are set.
            if (markerSelectionStyle == null)
                throw new ArgumentNullException("markerSelectionStyle");

            this.markerSelectionStyle.Brush = markerSelectionStyle.Brush;
            this.markerSelectionStyle.Pen = markerSelectionStyle.Pen;
            this.markerSelectionStyle.Size = markerSelectionStyle.Size;
            this.markerSelectionStyle.Style = markerSelectionStyle.Style;
            this.markerSelectionStyle.Visibility = markerSelectionStyle.Visibility;
        }

        #endregion

        #region --- Properties ---

        /// <summary>
        /// Gets or sets the name of the X Axis Unit.
        /// </summary>
        protected AxisUnitName XAxisUnitName { get; set; }

        /// <summary>
        /// Gets or sets the name of the Y Axis Unit.
        /// </summary>
        protected AxisUnitName YAxisUnitName { get; set; }

        /// <summary>
        /// Gets or sets the list of selected data points.
        /// </summary>
        /// <value>The list of selected data points.</value>
        public ObservableCollection<DataPointMarker> SelectedDataPoints;

        #endregion

        #region --- Methods ---

        /// <summary>
        /// Adds data points based on the specified data point Dictionary.
        /// </summary>
        /// <param name="dataPointsDictionary">The data points.</param>
        /// <param name="marker">The marker.</param>
        /// <param name="label">The label.</param>
        /// <returns>The list of DataPointMarker objects added.</returns>
        /// <exception cref="System.ArgumentNullException">dataPointsDictionary</exception>
        public IList<DataPointMarker> AddPoints(
            Dictionary<Point,Point> dataPointsDictionary, 
            PointStyle marker, 
            LabelStyle label)
        {
            if (dataPointsDictionary == null)
                throw new ArgumentNullException("dataPointsDictionary");

            var dataPointList = new List<DataPointMarker>();

            // Dictionary keys are the drawn (target) points and values the actual data points; a
            // point already present in the active collection keeps a selected look.
            foreach (KeyValuePair<Point,Point> pair in dataPointsDictionary)
            {
                var tmpStyle = new PointStyle();
                DataPointMarker selectedPoint;
                
                //Apply selected DataPoint styles as required.
                if (!CheckIfPointExists(pair.Value, ref tmpStyle))
                    selectedPoint = new DataPointMarker(pair.Key, pair.Value, marker, label, chart, XAxisUnitName, YAxisUnitName);
                else
                {
                    // tmpStyle only carries brush, pen and visibility from the existing marker's
                    // default selection style; its size and marker style stay at PointStyle
                    // defaults.
                    selectedPoint = new DataPointMarker(pair.Key, pair.Value, tmpStyle, label, chart, XAxisUnitName, YAxisUnitName);
                    selectedPoint.IsDataPointSelected = true;    
                }

                var dataPoint = selectedPoint;
                dataPoint.DataPointSelectionChanged 
                    += DataPointSelectionChanged;

                // Position changes are forwarded as DataPointCollectionChanged with the marker as
                // sender.
                dataPoint.DataPointPositionChanged += DataPointmarkerDataPointPositionChanged;

                //Assign global styles to the DataPoint
                dataPoint.DataPointMarkerHighlightStyle = markerHighlightStyle;
                // Every marker shares the same highlight and selection style instances, so
                // changing one of them affects all markers created by this manager.
                dataPoint.DataPointMarkerSelectionStyle = markerSelectionStyle;

                //Handle selected DataPoint.
                if (dataPoint.IsDataPointSelected || listToSelect.Contains(pair.Key))
                {
                    // A marker that was already selected is added again here, and setting
                    // IsDataPointSelected raises DataPointSelectionChanged, whose handler also
                    // adds it; SelectedDataPoints can therefore hold the same marker more than
                    // once.
                    dataPoint.IsDataPointSelected = true;
                    SelectedDataPoints.Add(dataPoint);
                }

                //Assign tooltip to the DataPoint
                dataPoint.ToolTip = pair.ToString();

                // Builds the marker visuals now so the point shows without waiting for a drag or
                // highlight.
                dataPoint.ArrangePass();

                dataPointList.Add(dataPoint);
            }

            return dataPointList;
        }

        /// <summary>
        /// Adds data points. This method sets custom PointMarker style which we pass in the 
        /// InteractiveDataPointStyle list collection for better interactive marker rendering.
        /// </summary>
        /// <param name="dataPointsDictionary">The data points dictionary.</param>
        /// <param name="styleCollection">The style collection for better interactive marker rendering.</param>
        /// <returns>The list of DataPointMarker objects added.</returns>
        /// <exception cref="System.ArgumentNullException">dataPointsDictionary</exception>
        public IList<DataPointMarker> AddPoints(Dictionary<Point, Point> dataPointsDictionary, List<InteractiveDataPointStyle> styleCollection)
        {
            if (dataPointsDictionary == null)
                throw new ArgumentNullException("dataPointsDictionary");

            if (styleCollection == null)
                throw new ArgumentNullException("styleCollection");

            var dataPointList = new List<DataPointMarker>();

            // styleCollection is indexed in step with the dictionary, so it must have at least as
            // many entries as there are points, or an ArgumentOutOfRangeException is thrown.
            for (int index = 0; index < dataPointsDictionary.Count; index++)
            {
                var tmpStyle = new PointStyle();
                var selectedStylePair = styleCollection[index];
                // ElementAt walks the key and value collections from the start on each pass, so
                // the loop costs grow with the square of the point count.
                var key = dataPointsDictionary.Keys.ElementAt(index);
                var value = dataPointsDictionary.Values.ElementAt(index);
                DataPointMarker selectedPoint;

                //Apply selected DataPoint styles as required.
                if (!CheckIfPointExists(value, ref tmpStyle))
                    selectedPoint = new DataPointMarker(key, value, selectedStylePair.MarkerStyle, selectedStylePair.LabelStyle, chart, XAxisUnitName, YAxisUnitName);
                else
                {
                    selectedPoint = new DataPointMarker(key, value, tmpStyle, selectedStylePair.LabelStyle, chart, XAxisUnitName, YAxisUnitName);
                    selectedPoint.IsDataPointSelected = true;
                }

                var dataPoint = selectedPoint;
                dataPoint.DataPointSelectionChanged
                    += DataPointSelectionChanged;

                dataPoint.DataPointPositionChanged += DataPointmarkerDataPointPositionChanged;

                //Assign global styles to the DataPoint
                dataPoint.DataPointMarkerHighlightStyle = markerHighlightStyle;
                dataPoint.DataPointMarkerSelectionStyle = markerSelectionStyle;

                //Handle selected DataPoint.
                if (dataPoint.IsDataPointSelected || listToSelect.Contains(key))
                {
                    dataPoint.IsDataPointSelected = true;
                    SelectedDataPoints.Add(dataPoint);
                }

                //Assign Style to the datapoint
                dataPoint.ArrangePass();

                dataPointList.Add(dataPoint);
            }

            return dataPointList;
        }

        /// <summary>
        /// Checks the existence of a point and gets the corresponding style.
        /// </summary>
        /// <param name="pnt">The point.</param>
        /// <param name="tmpStyle">The temporary style.</param>
        /// <returns>True if exists, false otherwise.</returns>
        private bool CheckIfPointExists(Point pnt, ref PointStyle tmpStyle)
        {
            // Points are matched by exact equality of their double coordinates, with no tolerance;
            // the first match wins.
            foreach (DataPointMarker item in activePointsCollection)
            {
                if (item.ActualPoint == pnt)
                {
                    PointStyle ps = item.GetDefaultMarkerSelectionStyle();
                    tmpStyle.Brush = ps.Brush;
                    tmpStyle.Pen = ps.Pen;
                    tmpStyle.Visibility = ps.Visibility;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes the selected points.
        /// </summary>
        internal void DeleteSelectedPoints()
        {
            // Markers are disposed but stay subscribed to this manager's handlers; only the
            // selection list is emptied.
            foreach (DataPointMarker pointMarker in SelectedDataPoints)
                    pointMarker.Dispose();

            SelectedDataPoints.Clear();
        }

        #endregion
        #region --- EventHandlers ---

        /// <summary>
        /// Event for data point collection changes.
        /// </summary>
        public event System.EventHandler DataPointCollectionChanged;

        /// <summary>
        /// Datapointmarkers data point position changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void DataPointmarkerDataPointPositionChanged(object sender, System.EventArgs e)
        {
            // Copying the delegate is not done, so a handler removed on another thread between the
            // check and the call could be missed; raised with the marker that moved as sender.
            if (DataPointCollectionChanged != null)
                DataPointCollectionChanged(sender, new EventArgs());
        }

        /// <summary>
        /// Handles the selection change logic for data points.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DataPointSelectionChangedEventArgs"/> instance containing the event data.</param>
        private void DataPointSelectionChanged(object sender, DataPointSelectionChangedEventArgs e)
        {
            // Senders that are not DataPointMarker are ignored; Add does not check for an existing
            // entry, so repeated selection events add duplicates.
            var dataPoint = sender as DataPointMarker;
            if (dataPoint != null)
            {
                if (dataPoint.IsDataPointSelected)
                {
                    SelectedDataPoints.Add(dataPoint);
                }
                else
                {
                    SelectedDataPoints.Remove(dataPoint);
                }
            }
        }

        #endregion

        #region --- Private members ---

        /// <summary>
        /// Chart private member;
        /// </summary>
        private readonly IChartControl chart;
       
        /// <summary>
        /// Collection of active data points.
        /// </summary>
        private readonly ObservableCollection<DataPointMarker> activePointsCollection;
        
        /// <summary>
        /// Collection of points to select.
        /// </summary>
        private readonly List<Point> listToSelect;
        
        /// <summary>
        /// Highlight style.
        /// </summary>
        private readonly PointStyle markerHighlightStyle = new PointStyle();
        
        /// <summary>
        /// Selection style.
        /// </summary>
        private readonly PointStyle markerSelectionStyle = new PointStyle();

        #endregion
    }
}
