#region Using directives

using System;

#endregion

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This interface defines all the methods, events and properties of interface RectangularCartesianAxes.
    /// </summary>
    public interface IRectangularCartesianAxes
    {
        #region Defination(s)

        /// <summary>
        /// Gets the left axis information
        /// </summary>
        AxisInformation LeftAxis
        {
            // All six axes are read-only; change them through the Update methods.
            get;
        }

        /// <summary>
        /// Gets the bottom axis information
        /// </summary>
        AxisInformation BottomAxis
        {
            get;
        }

        /// <summary>
        /// Gets the right axis information
        /// </summary>
        AxisInformation RightAxis
        {
            get;
        }

        /// <summary>
        /// Gets the top axis information
        /// </summary>
        AxisInformation TopAxis
        {
            get;
        }       

        /// <summary>
        /// Gets the second left axis information
        /// </summary> 
        AxisInformation SecondLeftAxis
        {
            get;
        }

        /// <summary>
        /// Gets the second right axis information
        /// </summary> 
        AxisInformation SecondRightAxis
        {
            get;
        }

        /// <summary>
        /// This method updates the information values of the Second Left Y Axis.
        /// </summary>
        /// <param name="secondLeftAxis">This is the new information about left axis in a variable of type AxisInformation.</param>
        void UpdateSecondLeftYAxisInformation(AxisInformation secondLeftAxis);

        /// <summary>
        /// This method updates the information values of the Second Right Axis.
        /// </summary>
        /// <param name="secondRightAxis">This is the new information about right axis in a variable of type AxisInformation.</param>
        void UpdateSecondRightYAxisInformation(AxisInformation secondRightAxis);

        /// <summary>
        /// Gets or Sets all Axes Major GridLineStyle
        /// </summary>
        LineStyle AllAxesMajorGridLineStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the all Axes Minor GridLineStyle 
        /// </summary>
        LineStyle AllAxesMinorGridLineStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether to allow the user to change axis minimum and maximum values
        /// </summary>
        bool AllowDisplayingScaleDialog
        {
            get;
            set;
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Updates the information of the left, bottom, right and top axes in one call.
        /// </summary>
        void UpdateAxesInformation(AxisInformation leftAxis, AxisInformation bottomAxis, AxisInformation rightAxis, AxisInformation topAxis);

        /// <summary>
        /// Gets and Sets Hit Area 
        /// </summary>
        double HitArea
        {
            // Hit tolerance used when deciding whether a click lands on an axis, which then raises
            // AxisClicked.
            get;
            set;
        }

        #endregion

        #region Event(s)

        /// <summary>
        /// This event is rasied when the user clicks the axis.
        /// </summary>
        event EventHandler<AxisEventArgs> AxisClicked;

        #endregion
    }
}
