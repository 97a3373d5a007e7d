/*
 * Describes one quality control message by its severity and message enums, plus the message text.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.KineticsAffinity
{
	public class QualityControl
	{
        public EnumData Severity { get; set; }
		public EnumData Message { get; set; }
		public string MessageText { get; set; }
	}
}
