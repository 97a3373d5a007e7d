using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// entity class containing the table model and selected report point and blank sample name
    /// </summary>
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        /// <summary>
        /// Gets or sets the table model.
        /// </summary>
        ///
        /// <value>
        /// The table model.
        /// </value>
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }
        /// <summary>
        /// Despite the "Name" in the name, this holds an int, not a string.
        /// </summary>
        public int SelectedBlankSampleName { get; set; }
        public string ReportPointForCalculation { get; set; }
    }
    

    /// <summary>
    /// entity class containing the table rows and information about the selected row
    /// </summary>
    public class BlankSubtractionTableEntity
    {
        /// <summary>
        /// Index into Rows for the selected row. Nothing here bounds it.
        /// </summary>
        public int SelectedRow { get; set; }
        public List<BlankSubtractionTableRowEntity> Rows { get; set; }
    }


    /// <summary>
    /// Blank subtraction table row.
    /// </summary>
    public class BlankSubtractionTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// Null means no blank is chosen for this row.
        /// </summary>
        public int? SelectedBlank { get; set; }
        public BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
    }
}
