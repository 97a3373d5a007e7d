namespace Mimera.GALSATIX.Chart
{
    using System;

    /// <summary>
    /// The class holds the axis unit name and its corresponding placement position information.
    /// </summary>
    /// <remarks>
    /// The axis information class supports dual axis and the current platform follows a fixed two axis unit name support in the X and Y direction.
    /// So users can preconfigure the axis unit that would be used by the respective series and the axis that will plot the same.
    /// </remarks>
    public class AxisUnitName
    {
        #region Members
        /// <summary>
        /// The category name.
        /// </summary>
        private readonly string categoryName;

        /// <summary>
        /// Unit name of the axis.
        /// </summary>
        private readonly string unitName;

        /// <summary>
        /// The position of the axis.
        /// </summary>
        private readonly PlacementPosition placementPosition;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisUnitName"/> class.
        /// </summary>
        /// <param name="unitName">Name of the unit.</param>
        /// <param name="placementPosition">The position.</param>
        public AxisUnitName(string unitName, PlacementPosition placementPosition)
        {
            this.unitName = unitName;
            this.placementPosition = placementPosition;
            // A category of null marks a unit that has no category.
            this.categoryName = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisUnitName"/> class.
        /// </summary>
        /// <param name="unitName">Name of the unit.</param>
        /// <param name="categoryName">Name of the category.</param>
        /// <param name="placementPosition">The position.</param>
        public AxisUnitName(string unitName, string categoryName, PlacementPosition placementPosition)
        {
            this.unitName = unitName;
            this.categoryName = categoryName;
            this.placementPosition = placementPosition;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisUnitName"/> class.
        /// </summary>
        /// <param name="axisUnitName">Name of the unit.</param>
        public AxisUnitName(AxisUnitName axisUnitName)
        {
            // Copying needs an existing instance, so a null argument fails at once rather than on
            // the first field read.
            if (axisUnitName == null)
            {
                throw new ArgumentNullException("axisUnitName");
            }

            // The copy is field by field and of the same values, so the new instance compares only
            // by reference to the source, since this class does not override Equals.
            this.unitName = axisUnitName.unitName;
            this.categoryName = axisUnitName.categoryName;
            this.placementPosition = axisUnitName.placementPosition;
        }
        #region Properties

        /// <summary>
        /// Gets the name of the unit.
        /// </summary>
        /// <value>
        /// The name of the unit.
        /// </value>
        public string UnitName
        {
            get { return this.unitName; }
        }

        /// <summary>
        /// Gets the name of the category.
        /// </summary>
        /// <value>
        /// The name of the category.
        /// </value>
        public string CategoryName
        {
            get { return this.categoryName; }
        }

        /// <summary>
        /// Gets the target window.
        /// </summary>
        /// <value>
        /// The target.
        /// </value>
        public PlacementPosition PlacementPosition
        {
            get { return this.placementPosition; }
        }

        #endregion
    }
}
