namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Implemented by elements that take part in axis range calculation.
    /// </summary>
    public interface IDrawingAxisElement
    {
        #region Defination(s)

        /// <summary>
        /// Gets the X axis unit name. 
        /// </summary>
        AxisUnitName XAxisUnitName
        {
            get;
        }

        /// <summary>
        /// Gets the Y axis unit name.
        /// </summary>
        AxisUnitName YAxisUnitName
        {
            get;
        }


        /// <summary>
        /// Gets and Sets whether to update axes according to axis range or not.
        /// </summary>
        bool CanUpdateAxisMinMax
        {
            // When false, the element's range is expected to be left out of axis min and max
            // updates.
            get;
            set;
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Passing true asks for the range to include the drawn geometry's size as well as the raw
        /// data values.
        /// </summary>
        XYMinMaxValues GetMinMax(bool considerGeometrySize);

        #endregion
    }
}
