/*
 * Wraps the data type definitions in one top-level object.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Definition
{
	public class Definitions
	{
		public DataTypeDefinitions DataTypeDefinitions { get; set; }
	}
}
