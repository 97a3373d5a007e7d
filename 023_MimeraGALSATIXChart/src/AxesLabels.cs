 using System;
 using System.Collections.Generic;
 using System.Windows.Controls;
 using System.Windows;


 namespace Mimera.GALSATIX.Chart 
 {
     /// <summary>
     /// Defines the Labels of Axes.
     /// </summary>
     public class AxesLabels : IChartElement, IDisposable
     {   
       #region Fields

       private TextBlock bottom;
       private TextBlock bottomLeft;
       private TextBlock bottomRight;
       private TextBlock left;
       private TextBlock right;
       private TextBlock top;
       private TextBlock topLeft;
       private TextBlock topLeftRight;
       private TextBlock topRight;
       private TextBlock topRightLeft;
       private IChartControlInternal chart;
       private bool disposed;

       /// <summary>
       /// List of text blocks associated with Axes Labels
       /// </summary>
       private List<TextBlock> lstItems = new List<TextBlock>();
       
       #endregion Fields

       #region Methods

       #region Clear

       /// <summary>
       /// Clear all the collapsed axes labels
       /// </summary>
       public void Clear()
       {
         // Every label field is dereferenced, so this throws unless OnChartAttached has run since
         // construction or the last OnChartDetaching.
         LoggerProvider.Logger.Debug("Axes Labels Clear Call -  Enter");
         left.Text = string.Empty;
         right.Text = string.Empty;
         top.Text = string.Empty;
         bottom.Text = string.Empty;
         topLeft.Text = string.Empty;
         topRight.Text = string.Empty;
         bottomLeft.Text = string.Empty;
         bottomRight.Text = string.Empty;
         topLeftRight.Text = string.Empty;
         topRightLeft.Text = string.Empty;
         LoggerProvider.Logger.Debug("Axes Labels Clear Call -  Exit");
       }

       #endregion Clear

       #region CollapseLabelPanel

       /// <summary>
       /// Collapse the specified AxesLabelPanelType.
       /// </summary>
       /// <param name="axesLabelPanelType">Type of the axes label panel.</param>
       public void CollapseLabelPanel(AxesLabelPanelType axesLabelPanelType)
       {
         // Values not matched by a case leave every panel as it is. Only Visibility is changed, so
         // the label text and the TextBlock fields stay intact.
         switch (axesLabelPanelType)
         {
           case AxesLabelPanelType.Bottom:
             this.chart.BottomLabelPanel.Visibility = Visibility.Collapsed;
             break;

           case AxesLabelPanelType.Top:
             this.chart.TopLabelPanel.Visibility = Visibility.Collapsed;
             break;

           case AxesLabelPanelType.Right:
             this.chart.RightLabelPanel.Visibility = Visibility.Collapsed;
             break;

           case AxesLabelPanelType.Left:
             this.chart.LeftLabelPanel.Visibility = Visibility.Collapsed;
             break;

           // Hides all four panels in one chained assignment, the same as the four single cases
           // together.
           case AxesLabelPanelType.All:
             this.chart.BottomLabelPanel.Visibility = this.chart.TopLabelPanel.Visibility =
             this.chart.LeftLabelPanel.Visibility = this.chart.RightLabelPanel.Visibility = Visibility.Collapsed;
             break;
         }

       }

       #endregion CollapseLabelPanel

       #endregion Methods

       #region Properties

       #region Left

       /// <summary>
       /// Gets the TextBlock corresponding to the AxesLabel of the Left Axes.
       /// </summary>
       /// <value>The left.</value>
       public TextBlock Left
       {
         get { return this.left; }
       }

       #endregion Left

       #region Right

       /// <summary>
       /// Gets the TextBlock corresponding to the AxesLabel of the Right Axes.
       /// </summary>
       /// <value>The right.</value>
       public TextBlock Right
       {
         get { return this.right; }
       }

       #endregion Right

       #region Top

       /// <summary>
       /// Gets the TextBlock corresponding to the AxesLabel of the Top Axes.
       /// </summary>
       /// <value>The top.</value>
       public TextBlock Top
       {
         get { return this.top; }
       }

       #endregion Top

       #region Bottom

       /// <summary>
       /// Gets the TextBlock corresponding to the AxesLabel of the Bottom Axes.
       /// </summary>
       /// <value>The bottom.</value>
       public TextBlock Bottom
       {
         get { return this.bottom; }
       }
       #endregion Bottom

       #region TopLeft

       /// <summary>
       /// Gets the TextBlock corresponding to the TopLeft AxesLabel of the multi Axes.
       /// </summary>
       /// <value>The top left.</value>
       public TextBlock TopLeft
       {
         get { return this.topLeft; }
       }
       #endregion TopLeft

       #region TopRight

       /// <summary>
       /// Gets the TextBlock corresponding to the TopRight AxesLabel of the multi Axes.
       /// </summary>
       /// <value>The top right.</value>
       public TextBlock TopRight
       {
         get { return this.topRight; }
       }
       #endregion TopRight

       #region BottomLeft

       /// <summary>
       /// Gets the TextBlock corresponding to the BottomLeft AxesLabel of the multi Axes.
       /// </summary>
       /// <value>The bottom left.</value>
       public TextBlock BottomLeft
       {
         get { return this.bottomLeft; }
       }
       #endregion BottomLeft

       #region BottomRight

       /// <summary>
       /// Gets the TextBlock corresponding to the BottomRight AxesLabel of the multi Axes.
       /// </summary>
       /// <value>The bottom right.</value>
       public TextBlock BottomRight
       {
         get
         {
           return this.bottomRight;
         }
       }
       #endregion BottomRight

       #region TopLeftRight

       /// <summary>
       /// Gets the TextBlock corresponding to the TopLeftRight AxesLabel of the multi Axes.
       /// </summary>
       /// <value>The TopLeftRight.</value>
       public TextBlock TopLeftRight
       {
         get
         {
           return this.topLeftRight;
         }
       }
       #endregion TopLeftRight

       #region TopRightLeft

       /// <summary>
       /// Gets the TextBlock corresponding to the TopRightLeft AxesLabel of the multi Axes.
       /// </summary>
       /// <value>The TopRightLeft.</value>
       public TextBlock TopRightLeft
       {
         get
         {
           return this.topRightLeft;
         }
       }
       #endregion TopRightLeft

       #region Items

       /// <summary>
       /// Gets all the items.
       /// </summary>
       /// <value>The items.</value>
       public List<TextBlock> Items { get { return this.lstItems; } }

       #endregion Items

       #region IChartElement Members

       #region Chart

       /// <summary>
       /// Gets the Chart that is associated with this element.
       /// </summary>
       public virtual IChartControl Chart
       {
         get { return this.chart; }
       }
       #endregion Chart

       #region OnChartAttached

       /// <summary>
       /// Called when [chart attached].
       /// </summary>
       /// <param name="chartControl">The chart control.</param>
       public virtual void OnChartAttached(IChartControl chartControl)
       {
         // The chart is cast to its internal interface because the label panels and label
         // TextBlocks are read only through IChartControlInternal.
         this.chart = chartControl as IChartControlInternal;

         // A null argument also lands here and is reported as InvalidCastException, not
         // ArgumentNullException.
         if (this.chart == null)
         {
           throw new InvalidCastException("IChartControl does not contain IChartControlInternal");
         }

         // The label TextBlocks belong to the chart. This element only holds references to them
         // and creates none.
         this.left = this.chart.LeftAxisLabel;
         this.right = this.chart.RightAxisLabel;
         this.top = this.chart.TopAxisLabel;
         this.bottom = this.chart.BottomAxisLabel;
         this.topLeft = this.chart.TopLeftAxisLabel;
         this.topRight = this.chart.TopRightAxisLabel;
         this.bottomLeft = this.chart.BottomLeftAxisLabel;
         this.bottomRight = this.chart.BottomRightAxisLabel;
         this.topLeftRight = this.chart.TopLeftAxisRightLabel;
         this.topRightLeft = this.chart.TopRightAxisLeftLabel;
         // A new list replaces the previous one on each attach, so a list obtained earlier from
         // Items no longer tracks the labels. Order is left, right, top, bottom, then the six
         // multi-axis labels.
         this.lstItems = new List<TextBlock>() { this.left, this.right, this.top, this.bottom, this.topLeft, this.topRight, this.bottomLeft, this.bottomRight, this.topLeftRight, this.topRightLeft };
       }
       #endregion OnChartAttached

       #region OnChartDetaching

       /// <summary>
       /// Called when [chart detaching].
       /// </summary>
       public virtual void OnChartDetaching()
       {
         // After this, Clear and CollapseLabelPanel throw until the element is attached again.
         this.chart = null;
         this.left = null;
         this.right = null;
         this.top = null;
         this.bottom = null;
         this.topLeft = null;
         this.topRight = null;
         this.bottomLeft = null;
         this.bottomRight = null;
         this.topLeftRight = null;
         this.topRightLeft = null;
         // The existing list is emptied in place, so a reference taken from Items earlier also
         // becomes empty.
         this.lstItems.Clear();
       }

       #endregion OnChartDetaching

       #endregion IChartElement Members

       #region IDisposable members

       /// <summary>
       /// Indicates whether this instance of the object is in disposed state.
       /// </summary>
       protected bool Disposed
       {
         get { return this.disposed; }
         set { this.disposed = value; }
       }
       /// <summary>
       /// Performs application-defined tasks associated with freeing, releasing, or
       /// resetting unmanaged resources.
       /// </summary>
       public void Dispose()
       {
         this.Dispose(true);
         GC.SuppressFinalize(this);
       }

       /// <summary>
       /// Releases unmanaged and - optionally - managed resources
       /// </summary>
       /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
       protected virtual void Dispose(bool disposing)
       {
         // The flag is checked and set under a lock so only the first call gets past it. Later
         // calls return at once, and no labels or panels are released.
         lock (this)
         {
           if (this.Disposed)
           {
             return;
           }
           else
           {
             this.Disposed = true;
           }
         }
       }

       #endregion IDisposable members

       #endregion Properties

     }

 }
