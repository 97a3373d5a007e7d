namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Built-in z-index information for drawings
    /// </summary>
    public static class DrawingZIndex
    {
        #region Members
        //Specific z-index value
        /// <summary>
        /// This z index will consider for user z-index values. 
        /// A user can not defined z index higher than this value
        /// </summary>
        private static int userMaximumZIndex = 20;

        /// <summary>
        /// This z index specifies, This is the lowest z-index to plot
        /// </summary>
        private static int minimumZindex = 0;

        /// <summary>
        /// This z-index specifies, This one is the default z-index to the plot
        /// </summary>
        private static int defaultZIndex = 0;

        /// <summary>
        /// This z-index specifies, This is the highest z-index to plot
        /// Front drawing will always print on UI at end.
        /// </summary>
        internal static int ElasticSquareZindex
        {
            get
            {
                // Returns the largest int so the elastic square draws above every user and
                // built-in z-index, whatever UserMaximumZIndex is set to.
                return int.MaxValue;;
            }
        }

        #endregion

        
        #region Public methods

        /// <summary>
        /// Gets or sets the maximum user z-index.
        /// This z index will consider for user z-index values. 
        /// A user can not defined z index higher than this value
        /// </summary>
        public static int UserMaximumZIndex
        {
            get
            {
                return userMaximumZIndex;
            }

            set
            {
                // The setter does no check against MinimumZindex or DefaultZIndex; callers keep
                // minimum <= default <= user maximum themselves.
                userMaximumZIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum z-index.
        /// This z index specifies, This is the lowest z-index to plot
        /// </summary>
        public static int MinimumZindex
        {
            get
            {
                return minimumZindex;
            }

            set
            {
                // Shared static state: a change here affects every chart in the process, not just
                // one control.
                minimumZindex = value;
            }
        }

        /// <summary>
        /// Gets or sets the default z-index. 
        /// This z-index specifies, This one is the default z-index to the plot 
        /// </summary>
        public static int DefaultZIndex
        {
            get
            {
                return defaultZIndex;
            }

            set
            {
                // Drawings that give no z-index of their own take this value, so it should stay
                // inside the minimum to user-maximum range.
                defaultZIndex = value;
            }
        }
        #endregion
       
    } // End of Class DrawingZIndex

} // End of namespace Mimera.GALSATIX.Chart
