/*
 * Holds the list of enum definitions.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Definition
{
	public class DataTypeDefinitions
	{
		public List<EnumDefinition> EnumDefinitions { get; set; }
	}
}
