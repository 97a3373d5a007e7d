using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Interface for Annotation on chart.
    /// </summary>
    public interface IAnnotation : IChartElement
    {
        #region Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        int ID { get; set; }

        /// <summary>
        /// Gets the x-axis unit name of the annotation.
        /// </summary>
        AxisUnitName AxisXUnitName { get; }

        /// <summary>
        /// Gets the y-axis unit name of the annotation.
        /// </summary>
        AxisUnitName AxisYUnitName { get; }

        /// <summary>
        /// Gets or sets the text of the annotation.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets a value stating whether the text is editable or not.
        /// </summary>
        /// <value>
        ///     <c>true</c> if the annotation text is editable; otherwise, <c>false</c>.
        /// </value>
        bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets the associated point position.
        /// </summary>
        Point Position { get; set; }

        /// <summary>
        /// Gets or sets the font size of the text.
        /// </summary>
        double FontSize { get; set; }

        /// <summary>
        /// Gets or sets the foreground color of the text.
        /// </summary>
        Brush Foreground { get; set; }
        
        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        /// <value>The font family.</value>
        FontFamily FontFamily { get; set; }

        /// <summary>
        /// Gets or sets a value stating whether the dragging of annotation is enabled.
        /// </summary>
        bool IsDragEnabled { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether [is animation enabled during mouse over].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is animation enabled mouse over]; otherwise, <c>false</c>.
        /// </value>
        bool IsAnimationEnabled { get; set; }

        /// <summary>
        /// Gets or sets the control flow direction.
        /// </summary>
        Direction ControlFlowDirection { get; set; }

        /// <summary>
        /// Gets or sets the color of the highlight background.
        /// </summary>
        /// <value>The color of the highlight background.</value>
        Brush HighlightBackgroundColor { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Updates annotation rendering on chart if attached.
        /// </summary>
        void Update();

        /// <summary>
        /// Removes annotation from chart.
        /// </summary>
        void Remove();
        #endregion Methods
    }
}
