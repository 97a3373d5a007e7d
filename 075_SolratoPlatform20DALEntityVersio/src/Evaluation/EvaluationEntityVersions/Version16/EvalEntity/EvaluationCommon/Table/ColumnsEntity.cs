/*
 * Table column layout, made of the column sources in order and the sort rules. The constructor
 * starts both lists empty rather than null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table
{
    using System.Collections.Generic;

    public class ColumnsEntity
    {
        public List<CurveSourceEntity> Columns { get; set; }
        public List<SortOrderEntity> SortOrder { get; set; }

        public ColumnsEntity()
        {
            Columns = new List<CurveSourceEntity>();
            SortOrder = new List<SortOrderEntity>();
        }
    }
}
