/*
 * One injection on a run curve: name, type, index, concentration, flow, timing, mix and dilution,
 * user variables, sub-injections, and variant data in InjectionTypeSpecific. The lists stay null
 * until assigned.
 */
using System;
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunCurveInjection
    {
        public string InjectionName { get; set; } 
        public List<RunCurveSubInjection> SubInjections { get; set; } 
        public EnumData InjectionType { get; set; } 
        public int Index { get; set; } 
        public NullableDoubleBase64 UniqueConcentration { get; set; } 
        public NullableDoubleBase64 FlowRate { get; set; } 

        /// <summary>
        /// StartTime and ReadyTime use DoubleBase64, while StopTime and DissociationEndTime use
        /// NullableDoubleBase64. Keep that split when mapping these fields.
        /// </summary>
        public DoubleBase64 StartTime { get; set; } 
        public NullableDoubleBase64 StopTime { get; set; } 
        /// <summary>
        /// A null short? means no value was given. Otherwise the value is capped at 32767.
        /// </summary>
        public short? DissociationTime { get; set; } 
        public NullableDoubleBase64 DissociationEndTime { get; set; }

        public DoubleBase64 ReadyTime { get; set; }
        public string MixSolution { get; set; }
        public short? MixFraction { get; set; } 
        public NullableDoubleBase64 Dilution { get; set; } 
        
        public List<RunCurveUserDefinedVariable> UserDefinedVariables { get; set; } 

        public InjectionTypeSpecific InjectionTypeSpecific { get; set; } 
    }
}
