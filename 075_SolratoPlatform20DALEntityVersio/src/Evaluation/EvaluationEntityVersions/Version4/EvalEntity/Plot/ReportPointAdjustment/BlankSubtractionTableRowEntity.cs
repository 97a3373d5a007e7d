/*
 * One blank subtraction row: an included flag, the channel, the curve selection, the ligand, an
 * optional selected blank and the subtraction type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;

    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    public class BlankSubtractionTableRowEntity
    {
        public bool Included { get; set; }
        public short Channel { get; set; }
        public string CurveSelection { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// Nullable&lt;int&gt; is the same as int?. Null is distinct from 0, so a row can carry no
        /// SelectedBlank value at all.
        /// </summary>
        public Nullable<int> SelectedBlank { get; set; }
        public BlankSubtractionTypeDal SelectedSubtractionType { get; set; }
    }
}
