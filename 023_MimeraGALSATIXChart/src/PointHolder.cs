using System.Windows;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    ///  Single Point Data Type containing Start, Reference and End Points
    /// </summary>
    internal struct PointHolder
    {
        #region Fields
        /// <summary>
        /// EndPoint for Collection
        /// </summary>
        private Point endPoint;
        /// <summary>
        /// StartPoint for Collection
        /// </summary>
        private Point startPoint;
        /// <summary>
        /// ActualPoint for Collection
        /// </summary>
        private Point actualPoint;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes PointHolder with given parameters
        /// </summary>
        public PointHolder(Point originalPoint, Point start, Point end) : this()
        {
            // The actual point is stored apart from the start and end points, so it need not lie
            // between them.
            this.startPoint = start;
            this.endPoint = end;
            this.actualPoint = originalPoint;
        }

        #endregion


        #region Properties
        /// <summary>
        /// Gets or sets point which represents StartPoint of collection
        /// </summary>
        public Point StartPoint {
            get { return startPoint; }
            set { startPoint = value; }
        }

        /// <summary>
        /// Gets of sets point which represents EndPoint of collection
        /// </summary>
        public Point EndPoint {
            get { return endPoint; }
            set { endPoint = value; }
        }

        /// <summary>
        /// Gets point which lies at the center of start and end points 
        /// </summary>
        public Point CenterPoint {
            // Computed on every read, so it always follows the current start and end points.
            get { return CalculateCenterPoint(); }
        }

        /// <summary>
        /// Gets or sets ActualPoint of the collection
        /// </summary>
        public Point ActualPoint {
            get { return this.actualPoint; }
            set { this.actualPoint = value; }
        }
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Returns point which lies at the center of the start and end points
        /// </summary>
        /// <returns></returns>
        private Point CalculateCenterPoint()
        {
            // Midpoint of start and end: start (0,0) and end (4,2) give (2,1).
            return new Point
            {
                X = (this.startPoint.X + this.endPoint.X) / 2d,
                Y = (this.startPoint.Y + this.endPoint.Y) / 2d
            };
        }
        #endregion //Methods
    }
}
