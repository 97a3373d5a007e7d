namespace Solrato.Platform20.Control.Chart.Enums
{
    using System.ComponentModel;

    /// <summary>
    /// The names of the JalviRoCurveRuler TextBox elements.
    /// </summary>
    public enum ChartRulerTextboxNames
    {
        /// <summary>
        /// AlignmentRuler
        /// </summary>
        [Description("Alignment Ruler")]
        AlignmentRuler,

        /// <summary>
        /// ResponseRuler
        /// </summary>
        [Description("Response Ruler")]
        ResponseRuler
    }
}
