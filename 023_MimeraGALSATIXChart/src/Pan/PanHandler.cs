using System;
using System.Windows;

namespace Mimera.GALSATIX.Chart.Pan
{
	///<summary>
	/// Class PanHandler. Handles the panning of chart.
	/// </summary>
	class PanHandler : IChartElement
	{
		#region private function
		/// <summary>
		/// It create the pan class and invokes the function to pan the chart
		/// </summary>
		/// <param name="startPoint">start point of the pan. </param>
		/// <param name="movedPoint">end point of the pan. </param>
		/// <returns>true if success.</returns>
		internal bool PerformPan(Point startPoint, Point movedPoint)
		{
			// A move of zero length does nothing and raises no events.
			if (startPoint == movedPoint)
				return false;

			this.PanStartPoint = startPoint;
			this.PanEndPoint = movedPoint;

			// The same args instance goes to both events, so a Panning handler that sets Handled
			// also shows Handled to the Panned handlers.
			PanEventArgs eventArgs = new PanEventArgs();

			if (ChartPanning != null)
				ChartPanning(this, eventArgs);

			// A handler can take over the pan by setting Handled, in which case the axes are not
			// moved and no redraw happens.
			if (!eventArgs.Handled)
			{
                // A null drawingHandler means nothing is attached, so the pan is skipped, but
                // ChartPanned is still raised.
                if (drawingHandler != null && drawingHandler.ChartPan.PerformPan(startPoint, movedPoint))
                    drawingHandler.Redraw();
			}

			if (ChartPanned != null)
				ChartPanned(this, eventArgs);

			// Returns true whenever the points differ, even if the pan was handled elsewhere or
			// there was no chart.
			return true;
		}
		#endregion

		#region Members

		private IChartControl chart = null;

        private IUIDrawingHandlerInternal drawingHandler = null;
		
		#region Properties
		
        /// <summary>
        /// Gets or sets the start point of the pan
        /// </summary>
        internal Point PanStartPoint { get; set; }

        /// <summary>
        /// Gets or sets the end point of the pan
        /// </summary>
        internal Point PanEndPoint { get; set; }

		/// <summary>
		/// Gets or sets a value stating whether pan is enabled.
		/// </summary>
		internal bool IsPanEnabled { get; set; }

		#endregion Properties

		#endregion Members


		#region Constructors

		/// <summary>
		/// Initializes a new instance of PanHandler class.
		/// </summary>
		public PanHandler() 
		{
		}

		#endregion Constructors

		#region events
		/// <summary>
		/// Occurs when chart is panning
		/// </summary>
		internal event EventHandler<PanEventArgs> ChartPanning;
		/// <summary>
		/// Occurs when chart is done panning
		/// </summary>
		internal event EventHandler<PanEventArgs> ChartPanned;
		#endregion events
		

		#region IChartElement Members

        IChartControl IChartElement.Chart { get { return chart; } }

		void IChartElement.OnChartAttached(IChartControl chartParam)
		{
			// A null chart is ignored, so the previous attachment, if any, stays in place.
			if (chartParam != null)
			{
				this.chart = chartParam;

                // The public DrawingHandler is cast to the internal interface, which throws if the
                // chart supplies some other implementation.
                drawingHandler = (IUIDrawingHandlerInternal)this.chart.DrawingHandler;
            }
		}

		void IChartElement.OnChartDetaching()
		{
			// Both references are cleared together so that pans made after detaching fall through
			// the null check.
			this.chart = null;
            drawingHandler = null;
        }

        #endregion

    }
}
