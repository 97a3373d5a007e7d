namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationTemplate
{
    /// <summary>
    /// Class represents message that can be reported for an entityName when a <see cref="CurveFilterEntity"/> is applied and run is transferred to <see cref="EvaluationEntity"/>
    /// </summary>
    public class EvaluationTemplateMessageEntity
    {
        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        /// <value>
        /// The type of the message.
        /// </value>
        public EvaluationTemplateMessageTypeDal MessageType { get; set; }

        /// <summary>
        /// Gets or sets the name of the item (e.g. marker) to which this message is connected to.
        /// </summary>
        /// <value>
        /// The name of the item (e.g. marker) to which this message is connected to.
        /// </value>
        public string ItemName { get; set; }

        /// <summary>
        /// Gets or sets the arguments to be shown in the warning message.
        /// </summary>
        /// <value>
        /// The arguments.
        /// </value>
        public string[] Arguments { get; set; }
    }
}
