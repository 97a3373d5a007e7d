/*
 * Settings for blank subtraction. The entity inherits UseAdjustments and holds a table in which
 * each row has a channel and curve selection, an optional selected blank and a subtraction type.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
		public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }
		public int SelectedBlankSampleName { get; set; }
    	public string ReportPointForCalculation { get; set; }
    }

    public class BlankSubtractionTableEntity
    {
        /// <summary>
        /// As in the control table, nothing here checks SelectedRow against the number of rows.
        /// </summary>
        public int SelectedRow { get; set; }
        public List<BlankSubtractionTableRowEntity> Rows { get; set; }
    }

    public class BlankSubtractionTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// This can be null, unlike SelectedBlankSampleName, which is a plain int.
        /// </summary>
        public int? SelectedBlank { get; set; }
    	public EvaluationCommon.Enums.BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
    }
}
