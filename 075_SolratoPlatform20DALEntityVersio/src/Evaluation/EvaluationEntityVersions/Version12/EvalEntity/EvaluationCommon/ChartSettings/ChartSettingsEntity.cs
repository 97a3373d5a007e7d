/*
 * Stores the display settings of one chart: legend placement, a reference line tied to a curve
 * number and an x value, major and minor grid lines for each axis, axis scaling, and the color-by
 * choice held by name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ChartSettings
{
    public class ChartSettingsEntity
    {
        #region LegendPlacementLocation
        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }
        #endregion

        #region ReferenceLine
        public bool IsReferenceLineShown { get; set; }
        public int ReferenceLineCurveNumber { get; set; }
        public double ReferenceLineXValue { get; set; }
        #endregion

        #region Grid lines
        public bool IsMajorXGridLinesShown { get; set; }
        public bool IsMinorXGridLinesShown { get; set; }
        public bool IsMajorYGridLinesShown { get; set; }
        public bool IsMinorYGridLinesShown { get; set; }
        #endregion

        #region XY Scale
        public bool IsXAutoScale { get; set; }
        public bool IsYAutoScale { get; set; }
        public bool IsXLogarithmic { get; set; }
        public bool IsYLogarithmic { get; set; }
        /// <summary>
        /// The minimum and maximum bounds are floats, and nothing here checks that a minimum lies
        /// below its maximum.
        /// </summary>
        public float MinXScale { get; set; }
        public float MaxXScale { get; set; }
        public float MinYScale { get; set; }
        public float MaxYScale { get; set; }
        #endregion

        #region ColorBy
        // The SelectedColorByType property value is unknown so the selected colorby choice
        // is defined instead be name rather than value.
        public string SelectedColorByName { get; set; }
        #endregion
    
        /// <summary>
        /// A new instance autoscales both axes and hides every grid line and the legend. The
        /// reference line, logarithmic axes and scale bounds keep the language defaults of false
        /// and zero, and SelectedColorByName stays null.
        /// </summary>
        public ChartSettingsEntity()
        {
            IsYAutoScale = true;
            IsMajorXGridLinesShown = false;
            IsMinorXGridLinesShown = false;
            IsMajorYGridLinesShown = false;
            IsMinorYGridLinesShown = false;
            IsXAutoScale = true;
			IsYAutoScale = true;
			LegendPlacementLocation = LegendPlacementLocationEnumDal.Hidden;
        }
    }
}
