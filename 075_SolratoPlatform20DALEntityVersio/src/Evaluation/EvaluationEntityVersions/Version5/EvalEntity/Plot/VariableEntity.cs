/*
 * Plot variable identified by a string id, with a type and a numeric flag.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot {
    public class VariableEntity {
        public string VariableId { get; set; }
        public VariableTypeDal VariableType { get; set; }
        public bool IsNumeric { get; set; }
    }
}
