/*
 * Table layout: the ordered column sources and the sort keys applied to rows.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table
{
    public class ColumnsEntity
    {
        /// <summary>
        /// Both lists start empty rather than null.
        /// </summary>
        public ColumnsEntity()
        {
            this.Columns = new List<CurveSourceEntity>();
            this.SortOrder = new List<SortOrderEntity>();
        }

        public List<CurveSourceEntity> Columns { get; set; }

        public List<SortOrderEntity> SortOrder { get; set; }
    }
}
