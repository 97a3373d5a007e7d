namespace Mimera.GALSATIX.Chart
{
    using System;

    /// <summary>
    /// Class that hold all the properties related to each category created
    /// </summary>
    internal class CategoryDetail : IDisposable
    {
        /// <summary>
        /// name of the category
        /// </summary>
        private readonly string categoryName;

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryDetail" /> class.
        /// </summary>
        /// <param name="categoryName">name of the category created</param>
        public CategoryDetail(string categoryName)
        {
            this.categoryName = categoryName;
            // An inverted range from MaxValue to MinValue marks "no data yet" and lets the first
            // min/max merge take the real values. New categories auto scale by default.
            this.CategoryGlobalMinMax = new PointMinMax(double.MaxValue, double.MinValue);
            this.IsAutoScale = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryDetail" /> class.
        /// </summary>
        /// <param name="categoryName">name of the category created</param>
        /// <param name="tickLabel">customize label to display for category</param>
        public CategoryDetail(string categoryName, string tickLabel)
        {
            // The defaults are the same as in the one-argument constructor. The tick label is
            // stored only here.
            this.categoryName = categoryName;
            this.CategoryGlobalMinMax = new PointMinMax(double.MaxValue, double.MinValue);
            this.IsAutoScale = true;
            this.CategoryTickLabel = tickLabel;
        }

        /// <summary>
        /// Gets name of the category
        /// </summary>
        public string CategoryName
        {
            get { return this.categoryName; }
        }

        /// <summary>
        /// Gets or sets minimum and maximum values for axis that belong.
        /// </summary>
        public PointMinMax CategoryGlobalMinMax { get; set; }

        /// <summary>
        /// Gets or sets gets Axis Minimum and Maximum values as related to categories
        /// </summary>
        public PointMinMax CategoryAxisMinMax { get; set; }

        /// <summary>
        /// Gets or sets gets Multiplier Factor for the Category.
        /// </summary>
        public double MultiplyFactor { get; set; }

        /// <summary>
        /// Gets or sets Gets or sets a value indicating whether Auto Scale is allowed for the Category
        /// </summary>
        public bool IsAutoScale { get; set; }

        /// <summary>
        /// Dispose the Category Detail type variable.
        /// </summary>
        public void Dispose()
        {
            // Only finalization is suppressed; there are no resources to release.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets or sets to customize the category tick label to display on axis.
        /// </summary>
        public string CategoryTickLabel { get; set; }
    }
}
