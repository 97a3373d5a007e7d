#region Using directives


#endregion

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Drawing is split into two passes: MeasurePass first prepares the drawing, then ArrangePass
    /// builds it.
    /// </summary>
    public interface IDrawingElement
    {
        #region Defination(s)

        /// <summary>
        /// Gets or Sets Z-Index of the element.
        /// </summary>
        int ZIndex
        {
            // The contract sets no range; values only rank elements against each other, and equal
            // values leave the order open.
            get;
            set;
        }


        #endregion

        #region Method(s)
        /// <summary>
        /// This method is executed to calculate and prepare the element's drawing.
        /// </summary>
        void MeasurePass();

        /// <summary>
        /// This method prepares the drawing for a curve.
        /// </summary>
        void ArrangePass();

        /// <summary>
        /// This method checks for element's drawing is updated or not.
        /// </summary>
        /// <returns>return true if drawimg updated, otherwise false.</returns>
        bool IsUpdateRequired();

        /// <summary>
        /// This method checks whether the curve is present in the drawable region or not
        /// </summary>
        /// <returns></returns>
        bool IsCurveInDrawableRegion();

        /// <summary>
        /// This method clears the element drawing.
        /// </summary>
        void ClearDrawing();

        #endregion
    }
}
