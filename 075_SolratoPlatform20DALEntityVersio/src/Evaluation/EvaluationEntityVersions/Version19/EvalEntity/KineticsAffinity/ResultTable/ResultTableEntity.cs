/*
 * Holds which result columns a table shows and the order its rows are sorted in.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable
{
    public class ResultTableEntity
    {
        public List<ResultColumnEntity> ChosenColumns { get; set; }

        public List<SortEntryEntity> SortOrder { get; set; }

        /// <summary>
        /// Both lists are created empty, so a new table never starts with null lists, although a
        /// setter can still assign null later.
        /// </summary>
        public ResultTableEntity()
        {
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }
}
