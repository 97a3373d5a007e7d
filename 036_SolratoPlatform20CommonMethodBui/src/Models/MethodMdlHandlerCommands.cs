/*
 * Gathers the vocabulary used to produce MDL text: keywords, inject type names, parameter
 * placeholders, define-position column headers and report-point names. Parameter placeholders end
 * in a $id marker. The multiple-position forms also carry a $num marker, which the two helper
 * methods replace with an inject number written in invariant culture. CreateExpressionEvaluator
 * prepares an evaluator for inject-time expressions, binding flow rate and contact time taken from
 * either the command or its position row.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public static class MethodMdlHandlerCommands
    {
        public const string Flow = "FLOW";
        public const string FlowPath = "FLOWPATH";
        
        /// <summary>
        /// The inject type values that follow are plain tokens, unlike the Parameter constants
        /// below, which are wrapped in percent signs and carry a $id marker.
        /// </summary>
        public const string InjectType = "INJECTTYPE";
        public const string InjectHighPerformance = "SampleHighPerformance";        
        public const string InjectLowSampleConsumption = "SampleLowConsumption";        
        public const string InjectCleanScreen = "CleanScreenInjection";        
        public const string InjectCapture = "Capture";        
        public const string InjectCarryOver = "CarryOverInjection";        
        public const string InjectRegeneration = "Regeneration";
        public const string InjectRegenerationHighViscosity = "RegenerationHighViscosity";
        public const string InjectFirstSeqKInject = "FirstSeqKInject";        
        public const string InjectSeqKInject = "SeqKInject";        
        public const string InjectLastSeqKInject = "LastSeqKInject";
        public const string InjectEnhancement = "Enhancement";
        public const string InjectAba = "ABAInjection";
        public const string InjectDual = "DUALInjection";
        public const string InjectSolventCorrectionClassic = "SCclassic";
        public const string InjectSolventCorrectionClassicLast = "SCclassicEnd";                        
        public const string InjectMix = "TTMix";
        public const string InjectMixWait = "TTMixWait";
        public const string InjectionData = "INJECTIONDATA";
        public const string InjectContactTime = "ContactTime";
        public const string InjectDissociationTime = "DissTime";

        /// <summary>
        /// Each Flanking placeholder is a separate parameter that sits alongside its base form,
        /// such as sample position and flanking sample position.
        /// </summary>
        public const string ParameterFlow = "%flow$id%";
        public const string ParameterFlankingContactTime = "%flankingcontacttime$id%";
        public const string ParameterPredipPosition = "%predippos$id%";
        public const string ParameterPredipPositionFlanking = "%predipposflanking$id%";
        public const string ParameterSamplePosition = "%samplepos$id%";
        public const string ParameterSamplePositionFlanking = "%sampleposflanking$id%";
        /// <summary>
        /// These are private and reached only through ParameterMultiplePredipPosition and
        /// ParameterMultipleSamplePosition, which fill in $num.
        /// </summary>
        private const string ParameterMultiplePredipPositionBase = "%predippos$num$id%";
        private const string ParameterMultipleSamplePositionBase = "%samplepos$num$id%";
        public const string ParameterVolume = "%vol$id%";
        public const string ParameterVolumeFlanking = "%volflanking$id%";
        public const string ParameterMixVolume = "%volmix$id%";
        public const string ParameterWaitTime = "%waittime$id%";
        public const string ParameterMixWithPredipPosition = "%predipmixwithpos$id%";
        public const string ParameterMixWithPosition = "%posmixwith$id%";
        public const string ParameterMixPosition = "%posmix$id%";
        public const string ParameterMixFraction = "%mixfraction$id%";
        public const string ParameterContactTime = "%contactTime$id%";
        public const string ParameterDissociationTime = "%disstime$id%";

        public const string PredipPosition = "S1";
        
        /// <summary>
        /// These are the column headers of a DEFINE POSITIONS block. Position is the key column:
        /// MethodMdlDefinePositionHandler requires it in every row and writes it first.
        /// </summary>
        public const string DefinePositionPosition = "Position";
        public const string DefinePositionSolution = "Solution";
        public const string DefinePositionMixSolution = "MixSolution";
        public const string DefinePositionMixFraction = "MixFraction";
        public const string DefinePositionConcentration = "Conc";
        public const string DefinePositionMolecularWeight = "MW";
        public const string DefinePositionDilution = "Dilution";                
        public const string DefinePositionControlType = "ControlType";

        public const string ReportPointImmobilized = "Immobilized";
        public const string ReportPointBaseline = "Baseline";
        public const string ReportPointLigandBefore = "BeforeLigand";
        public const string ReportPointLigandAfter = "AfterLigand";

        /// <summary>
        /// For example, inject 2 gives "%predippos2$id%", leaving $id in place.
        /// </summary>
        public static string ParameterMultiplePredipPosition(int inject)
        {
            return ReplaceNumber(ParameterMultiplePredipPositionBase, inject);
        }       
        
        /// <summary>
        /// For example, inject 3 gives "%samplepos3$id%".
        /// </summary>
        public static string ParameterMultipleSamplePosition(int inject)
        {
            return ReplaceNumber(ParameterMultipleSamplePositionBase, inject);
        }

        private static string ReplaceNumber(string str, int number)
        {
            // Invariant culture keeps the digits free of locale-specific formatting.
            return str.Replace("$num", number.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Create an expression evaluator given the parameters used to determine the inject time
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "Solrato.Platform20.Common.Expressions.ExpressionEvaluator..ctor(System.Globalization.CultureInfo)")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Convert.ToInt32(System.String)")]
        internal static ExpressionEvaluator CreateExpressionEvaluator(BaseCommand command, ICommandPositionRow positionRow)
        {
            ExpressionEvaluator expressionEvaluator = new ExpressionEvaluator(System.Globalization.CultureInfo.InvariantCulture);

            // The variable flags pick per-row values. For example, if IsContactTimeVariable is
            // true and the row's ContactTime is 120, then 120 is bound whatever
            // command.ContactTime holds, while the flow rate can still come from the command.
            double injectContactTime = command.IsContactTimeVariable ? positionRow.ContactTime : command.ContactTime;
            double injectFlowRate = command.IsFlowRateVariable ? positionRow.FlowRate : command.FlowRate;

            // Flow rate is bound under the literal name FlowRate and contact time under the
            // InjectContactTime constant, ContactTime; expressions must use exactly these names.
            expressionEvaluator.SetVariableValue("FlowRate", injectFlowRate);
            expressionEvaluator.SetVariableValue(InjectContactTime, injectContactTime);
            return expressionEvaluator;
        }
    }
}
