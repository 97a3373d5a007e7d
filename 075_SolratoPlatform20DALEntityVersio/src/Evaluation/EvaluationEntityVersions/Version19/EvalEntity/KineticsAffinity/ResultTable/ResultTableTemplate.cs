/*
 * Wraps a set of result columns fixed at construction; the list itself can still be edited through
 * Columns.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable
{
    public class ResultTableTemplate
    {
        public List<ResultColumnEntity> Columns { get; private set; }

        /// <summary>
        /// Copies columns into a new list, so later changes to the caller's sequence don't appear
        /// here; a null argument throws ArgumentNullException.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            Columns = new List<ResultColumnEntity>(columns);
        }
    }
}
