/*
 * Describes where a sensorgram curve comes from and what marks it carries: run, cycle and flow
 * channel numbers, a type with active and reference flow cells, control type, analysis step,
 * temperature and exclusion flag, plus measurement ranges, report points and injection events.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves
{
	public class SensorgramType
	{
		public EnumData SensorgramTypeEnum { get; set; }
		public short ActiveFlowCell { get; set; }
		public short ReferenceFlowCell { get; set; }
	}

	public class SensorgramProperties
	{
		public int RunNumber { get; set; }
		public short CycleNumber { get; set; }
		public short FlowChannel { get; set; }
		public SensorgramType SensorgramType { get; set; }
		public EnumData ControlType { get; set; }
		public EnumData AnalysisStepPurpose { get; set; }
		public string AnalysisStepName { get; set; }
		/// <summary>
		/// Temperature is a plain nullable float, not wrapped in DoubleBase64 like the other
		/// numeric values here.
		/// </summary>
		public float? Temperature { get; set; }
		public bool IsExcluded { get; set; }

		public MeasurementRangeProperties MeasurementRangeProperties { get; set; }
		public List<ReportPoint> ReportPoints { get; set; }
		public List<InjectionEvent> InjectionEvents { get; set; }
	}
}
