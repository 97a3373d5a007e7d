using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using ControlDataModelType = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.ControlDataModelType;
using SensorgramType = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves.SensorgramType;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    /// <summary>
    /// Fills transfer-object curves with metadata, sensorgram type and x/y values taken from
    /// evaluation curve models.
    /// </summary>
    internal class ExportServiceCurveHelper
    {
        /// <summary>
        /// Writes into apiCurve.SensorgramProperties in place, so that object must already exist on
        /// apiCurve.
        /// </summary>
        internal static void SetCurveMetadata(Curve apiCurve, ICurveModel curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, IMarkerProvider markerProvider)
        {
            apiCurve.Markers = markerProvider.AssignedCurveMarkerNames(curve);

            var props = apiCurve.SensorgramProperties;
            props.RunNumber = curve.CurveOrigin.RunNumber;
            props.CycleNumber = curve.CurveOrigin.CycleNumber;
            props.FlowChannel = curve.CurveOrigin.FlowChannel.ToFlowChannelNumber();
            props.SensorgramType = CreateSensorgramType(curve.CurveOrigin);
            // MapByName relies on the step purpose names matching between the two enums.
            props.AnalysisStepPurpose = EnumDataConverter.ToEnumData(EnumHelper.MapByName<StepPurposeDataModelType>(curve.CurveOrigin.AnalysisStepPurpose));
            props.AnalysisStepName = curve.CurveOrigin.AnalysisStepName;
            props.Temperature = curve.CurveOrigin.Temperature;
            props.ControlType = EnumDataConverter.ToEnumData(GetDtoControlType(curve, variableAndResponseInjectionProvider));
            props.IsExcluded = markerProvider.Excluded(curve);
        }

        /// <summary>
        /// Flow cell fields depend on the sensorgram type: ContactTime sets none, Active sets only
        /// the active cell, Reference sets only the reference cell, and Individual and IndividualQ1
        /// set both from the subtracted pair.
        /// </summary>
        internal static SensorgramType CreateSensorgramType(CurveOrigin curve)
        {
            var flowCell = curve.FlowCell;
            var sensorgramType = curve.SensorgramType;

            var apiSensorgramType = new SensorgramType
            {
                SensorgramTypeEnum = EnumDataConverter.ToEnumData(MapSensorgramTypeEnum(curve.SensorgramType))
            };

            switch(sensorgramType)
            {
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.ContactTime:
                    break;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Active:
                    apiSensorgramType.ActiveFlowCell = flowCell.ToSingle();
                    break;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Reference:
                    apiSensorgramType.ReferenceFlowCell = flowCell.ToSingle();
                    break;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Individual:
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.IndividualQ1:
                    var (activeFlowCell, referenceFlowCell) = flowCell.ToSubtracted();
                    apiSensorgramType.ActiveFlowCell = activeFlowCell;
                    apiSensorgramType.ReferenceFlowCell = referenceFlowCell;
                    break;
                default:
                    // Unknown sensorgram types throw, so a new enum member needs both this switch
                    // and MapSensorgramTypeEnum updated.
                    throw new ArgumentOutOfRangeException();
            }

            return apiSensorgramType;
        }

        internal static SensorgramTypeEnum MapSensorgramTypeEnum(EvaluationManagement.DataModels.SensorgramType curveOriginSensorgramType)
        {
            switch (curveOriginSensorgramType)
            {
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.ContactTime:
                    return SensorgramTypeEnum.ContactTime;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Active:
                    return SensorgramTypeEnum.Active;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Reference:
                    return SensorgramTypeEnum.Reference;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Individual:
                    return SensorgramTypeEnum.Individual;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.IndividualQ1:
                    return SensorgramTypeEnum.IndividualQ1;
                default:
                    throw new ArgumentOutOfRangeException(nameof(curveOriginSensorgramType), curveOriginSensorgramType, null);
            }
        }
  
        /// <summary>
        /// Without a variable injection the curve is reported as NoInjection; otherwise the control
        /// type is read from whichever injection model shape it has.
        /// </summary>
        private static ControlDataModelType GetDtoControlType(ICurveModel curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            var variableInjection = variableAndResponseInjectionProvider.VariableInjection(curve.Injections);
            if (variableInjection == null)
            {
                return ControlDataModelType.NoInjection;
            }

            // Read only after a variable injection is found, because only the dual and poly
            // branches use it.
            var namedSubinjectionType = variableAndResponseInjectionProvider.NamedSubInjectionForSelectedVariableInjection;

            EvaluationManagement.DataModels.ControlDataModelType selected;
            switch (variableInjection)
            {
                case IInjectionModelAba iAba:
                    selected = iAba.ControlType;
                    break;
                case IInjectionModelCommon iCommon:
                    selected = iCommon.ControlType;
                    break;
                // Dual and poly injections hold several sub-injections, so the selected named
                // sub-injection decides which control type is reported.
                case IInjectionModelDual iDual:
                    var preferred1 = PreferredNamedSubInjection(namedSubinjectionType);
                    selected = iDual.SubInjectionData(preferred1).ControlType;
                    break;
                case IInjectionModelPoly iPoly:
                    var preferred2 = PreferredNamedSubInjection(namedSubinjectionType);
                    selected = iPoly.SubInjectionData(preferred2).ControlType;
                    break;
                // Inject-and-elute reports the analyte's control type.
                case IInjectionModelInjectAndElute iInjectAndElute:
                    selected = iInjectAndElute.AnalyteControlType;
                    break;
                default:
                    // Any other injection model type throws instead of guessing a control type.
                    throw new System.ArgumentOutOfRangeException("variableAndResponseInjectionProvider", "Unhandled injection type of the selected variable injection.");
            }

            // The result depends on matching member names between the internal and transfer
            // ControlDataModelType enums.
            return EnumHelper.MapByName<ControlDataModelType>(selected);
        }

        /// <summary>
        /// With no sub-injection selected (None), Response is used, so dual and poly curves always
        /// resolve to a concrete sub-injection.
        /// </summary>
        private static NamedSubInjectionType PreferredNamedSubInjection(NamedSubInjectionType selectedNamedSubInjection)
        {
            return selectedNamedSubInjection == NamedSubInjectionType.None ? NamedSubInjectionType.Response : selectedNamedSubInjection;
        }

        /// <summary>
        /// Copies exactly Length points into new arrays, so the transfer curve never shares storage
        /// with the source.
        /// </summary>
        internal static void CopyXyValuesToApiCurve(XyValues xyValues, Curve curve)
        {
            int length = xyValues.Length;
            double[] x = new double[length];
            double[] y = new double[length];
            // Array.Copy throws if XValues or YValues holds fewer than Length entries.
            Array.Copy(xyValues.XValues.ToArray(), x, length);
            Array.Copy(xyValues.YValues.ToArray(), y, length);

            curve.XValues.Values = x.ToList();
            curve.YValues.Values = y.ToList();
        }
        
        /// <summary>
        /// Returns an independent list; an empty array gives an empty list.
        /// </summary>
        internal static List<double> CopyDoubleArrayToList(double[] sourceArray)
        {
            int length = sourceArray.Length;
            double[] array = new double[length];
            Array.Copy(sourceArray, array, length);

            return array.ToList();
        }
    }

}
