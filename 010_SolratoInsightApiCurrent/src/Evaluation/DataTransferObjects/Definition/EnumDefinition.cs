/*
 * Names one enum type and lists its value names as strings.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Definition
{
	public class EnumDefinition
	{
		public string EnumType { get; set; }
		public List<string> Values { get; set; }
	}
}
