/*
 * Collects one kinetics or affinity group's key and number, quality control messages, fit
 * parameter tables, acceptance state and extrapolated fitted curves.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.KineticsAffinity
{
	public class KineticsAffinityCurveGroup
	{
	    public KineticsAffinityCurveGroup()
	    {
            // The enum is qualified with DataTransferObjects because inside this class the bare
            // name AcceptanceState binds to the property; the default is NotApplicable.
            AcceptanceState = EnumDataConverter.ToEnumData(DataTransferObjects.AcceptanceState.NotApplicable);
            
        }

		public string GroupKey { get; set; }
		public int GroupNumber { get; set; }

		public List<QualityControl> QualityControl { get; set; }

		public ParameterTables FitParameterResults { get; set; }
        public EnumData AcceptanceState { get; set; }
		public AffinityGuidesGroupData AffinityGuidesGroupData { get; set; }
	}
}
