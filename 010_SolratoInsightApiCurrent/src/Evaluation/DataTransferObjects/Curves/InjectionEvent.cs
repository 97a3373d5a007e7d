/*
 * Describes one injection event on a curve: its names, its type and event type as EnumData, an
 * index and sub-index, and its X and Y position as DoubleBase64.
 */
using System;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves
{
	public class InjectionEvent
	{
		public string InjectionName { get; set; }
		public string DisplayName { get; set; }
		public EnumData InjectionType { get; set; }
		public int Index { get; set; }
		public int SubInjectionIndex { get; set; }
		public EnumData InjectionEventType { get; set; }
		public DoubleBase64 X { get; set; }
		public DoubleBase64 Y { get; set; }
	}
}
