/*
 * Holds a template message's type, item name and argument strings.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate
{
	public class EvaluationTemplateMessageEntity
	{
		public EvaluationTemplateMessageTypeDal MessageType { get; set; }
		public string ItemName { get; set; }
		public string[] Arguments { get; set; }
	}
}
