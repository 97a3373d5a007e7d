/*
 * Describes a chart thumbnail: its own axis settings, a plain caption, a structured caption and a
 * result status.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
	public class Thumbnail
	{
		/// <summary>
		/// Defaults the result status to ResultStatusType.None; the axes and both captions stay
		/// null.
		/// </summary>
		public Thumbnail()
		{
			ResultStatus = EnumDataConverter.ToEnumData(ResultStatusType.None);
		}

		public AxisSetting XAxisSetting { get; set; }
		public AxisSetting YAxisSetting { get; set; }
		public string Caption { get; set; }
		public ThumbnailCaptionDetailed CaptionDetailed { get; set; }
        public EnumData ResultStatus { get; set; }
	}
}
