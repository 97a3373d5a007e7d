/*
 * Identifies a regulated procedure by name, revision number and path, with creator names and an
 * effective date held as text.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties
{
	public class RegulatedProcedureInfo
	{
		public string Name { get; set; }
		public int RevisionNumber { get; set; }
		public string Path { get; set; }
		public string CreatedByFullName { get; set; }
		public string CreatedByIdentityName { get; set; }
		public string EffectiveDate { get; set; }
	}
}
