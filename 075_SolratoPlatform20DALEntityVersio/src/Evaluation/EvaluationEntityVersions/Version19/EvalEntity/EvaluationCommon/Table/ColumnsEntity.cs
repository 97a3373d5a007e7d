/*
 * Table layout made of the ordered column sources and the sort keys.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table
{
    public class ColumnsEntity
    {
        /// <summary>
        /// Both lists start empty, so a new instance can be filled without null checks.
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
