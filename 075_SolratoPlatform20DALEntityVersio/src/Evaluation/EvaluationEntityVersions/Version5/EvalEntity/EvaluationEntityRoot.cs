using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity
{
    /// <summary>
    ///   Class serialized when serializing to XML.
    ///   The <see cref="EvaluationEntityVersions.Version5.EvalEntity.EvaluationEntity"/> is a sub type of the <see cref="ItemEntityBase"/> and thus
    ///   that class is only allowed as root if the XML serializer is not supplied the list of known types.
    /// </summary>
    public class EvaluationEntityRoot : EntityRoot
    {
        /// <summary>
        /// Wraps the evaluation so that the root is a concrete type, not the ItemEntityBase it
        /// derives from.
        /// </summary>
        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
