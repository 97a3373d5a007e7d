/*
 * Fills an export API curve from an evaluation curve model: sensorgram metadata, markers,
 * exclusion state and copies of the x/y data. SetCurveMetadata writes into the apiCurve's existing
 * SensorgramProperties object. It calls CreateSensorgramType for the flow-cell description and
 * GetDtoControlType for the control type, which depends on the variable injection the provider
 * picks for the curve. Each switch-based translation throws ArgumentOutOfRangeException on an
 * unlisted value. The copy helpers allocate fresh arrays, so the resulting API lists do not share
 * storage with the source arrays.
 */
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
    internal class ExportServiceCurveHelper
    {
        /// <summary>
        /// apiCurve.SensorgramProperties must already be non-null, because its fields are set in
        /// place and no new object is assigned. If the sensorgram-type or control-type mapping
        /// throws, apiCurve is left partly filled, since Markers and the earlier properties have
        /// already been set.
        /// </summary>
        internal static void SetCurveMetadata(Curve apiCurve, ICurveModel curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, IMarkerProvider markerProvider)
        {
            apiCurve.Markers = markerProvider.AssignedCurveMarkerNames(curve);

            var props = apiCurve.SensorgramProperties;
            props.RunNumber = curve.CurveOrigin.RunNumber;
            props.CycleNumber = curve.CurveOrigin.CycleNumber;
            props.FlowChannel = curve.CurveOrigin.FlowChannel;
            props.SensorgramType = CreateSensorgramType(curve.CurveOrigin);
            props.AnalysisStepPurpose = EnumDataConverter.ToEnumData(EnumHelper.MapByName<StepPurposeDataModelType>(curve.CurveOrigin.AnalysisStepPurpose));
            props.AnalysisStepName = curve.CurveOrigin.AnalysisStepName;
            props.Temperature = curve.CurveOrigin.Temperature;
            props.ControlType = EnumDataConverter.ToEnumData(GetDtoControlType(curve, variableAndResponseInjectionProvider));
            // Exclusion comes from the marker provider, the same source as Markers, rather than
            // from the curve model itself.
            props.IsExcluded = markerProvider.Excluded(curve);
        }

        /// <summary>
        /// Flow cell fields depend on the sensorgram type: None sets none, Act sets only
        /// the active cell, Ref sets only the reference cell, and RefSub and Corr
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
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.None:
                    break;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Act:
                    // For single-cell types the flow cell number is narrowed to short to fit the
                    // API field.
                    apiSensorgramType.ActiveFlowCell = (short)flowCell.ToFlowCellNumber();
                    break;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Ref:
                    apiSensorgramType.ReferenceFlowCell = (short)flowCell.ToFlowCellNumber();
                    break;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.RefSub:
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Corr:
                    // Example: RefSub on FourSubtractedWithThree gives ActiveFlowCell 4 and
                    // ReferenceFlowCell 3. A non-subtracted FlowCell here makes ToSubtracted
                    // throw.
                    var (activeFlowCell, referenceFlowCell) = ToSubtracted(flowCell);
                    apiSensorgramType.ActiveFlowCell = activeFlowCell;
                    apiSensorgramType.ReferenceFlowCell = referenceFlowCell;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return apiSensorgramType;
        }

        /// <summary>
        /// Splits a subtracted flow cell pair into its active and reference cell numbers; the
        /// reverse of FlowCellTypeExtensions.ConvertToSubtracted.
        /// </summary>
        private static (short Active, short Reference) ToSubtracted(FlowCellType flowCell)
        {
            switch (flowCell)
            {
                case FlowCellType.TwoSubtractedWithOne:
                    return (2, 1);
                case FlowCellType.ThreeSubtractedWithOne:
                    return (3, 1);
                case FlowCellType.FourSubtractedWithOne:
                    return (4, 1);
                case FlowCellType.FourSubtractedWithThree:
                    return (4, 3);
                // Only the four subtracted pairs are known, so any single-cell value ends up here.
                default:
                    throw new ArgumentOutOfRangeException(nameof(flowCell), flowCell, null);
            }
        }

        /// <summary>
        /// Single place that translates the evaluation sensorgram type into the API enum. Act, Ref
        /// and Corr take longer API names (Active, Reference, SolventCorrected), and an unlisted
        /// value throws.
        /// </summary>
        internal static SensorgramTypeEnum MapSensorgramTypeEnum(EvaluationManagement.DataModels.SensorgramType curveOriginSensorgramType)
        {
            switch (curveOriginSensorgramType)
            {
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.None:
                    return SensorgramTypeEnum.None;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Act:
                    return SensorgramTypeEnum.Active;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Ref:
                    return SensorgramTypeEnum.Reference;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.RefSub:
                    return SensorgramTypeEnum.ReferenceSubtracted;
                case Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.SensorgramType.Corr:
                    return SensorgramTypeEnum.SolventCorrected;
                default:
                    throw new ArgumentOutOfRangeException(nameof(curveOriginSensorgramType), curveOriginSensorgramType, null);
            }
        }
  
        /// <summary>
        /// Resolves the control type of the curve's selected variable injection and converts it to
        /// the API enum through EnumHelper.MapByName. A curve with no variable injection is
        /// reported as NotApplicable rather than treated as an error.
        /// </summary>
        private static ControlDataModelType GetDtoControlType(ICurveModel curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            var variableInjection = variableAndResponseInjectionProvider.VariableInjection(curve.Injections);
            if (variableInjection == null)
            {
                return ControlDataModelType.NotApplicable;
            }

            // Read once here but used only by the dual and poly cases, which hold a separate
            // control type per named sub-injection.
            var namedSubinjectionType = variableAndResponseInjectionProvider.NamedSubInjectionForSelectedVariableInjection;

            EvaluationManagement.DataModels.ControlDataModelType selected;
            // Type patterns are tested top to bottom, so an injection implementing more than one
            // of these interfaces is handled by the first matching case. Any other injection type
            // throws.
            switch (variableInjection)
            {
                case IInjectionModelAba iAba:
                    selected = iAba.ControlType;
                    break;
                case IInjectionModelCommon iCommon:
                    selected = iCommon.ControlType;
                    break;
                case IInjectionModelDual iDual:
                    // Example: with None selected, a dual injection reports the control type of
                    // sub-injection A.
                    var preferred1 = PreferredNamedSubInjection(namedSubinjectionType);
                    selected = iDual.SubInjectionData(preferred1).ControlType;
                    break;
                case IInjectionModelPoly iPoly:
                    var preferred2 = PreferredNamedSubInjection(namedSubinjectionType);
                    selected = iPoly.SubInjectionData(preferred2).ControlType;
                    break;
                case IInjectionModelInjectAndElute iInjectAndElute:
                    selected = iInjectAndElute.AnalyteControlType;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("variableAndResponseInjectionProvider", "Unhandled injection type of the selected variable injection.");
            }

            return EnumHelper.MapByName<ControlDataModelType>(selected);
        }

        /// <summary>
        /// With no sub-injection selected (None), the first (A) is used, so dual and poly curves always
        /// resolve to a concrete sub-injection.
        /// </summary>
        private static NamedSubInjectionType PreferredNamedSubInjection(NamedSubInjectionType selectedNamedSubInjection)
        {
            return selectedNamedSubInjection == NamedSubInjectionType.None ? NamedSubInjectionType.A : selectedNamedSubInjection;
        }

        /// <summary>
        /// Copies exactly xyValues.Length points from each axis. If either axis holds fewer values,
        /// Array.Copy throws ArgumentException, and values beyond Length are dropped. The curve's
        /// XValues and YValues must be non-null, and their Values lists are replaced rather than
        /// appended to.
        /// </summary>
        internal static void CopyXyValuesToApiCurve(XyValues xyValues, Curve curve)
        {
            int length = xyValues.Length;
            double[] x = new double[length];
            double[] y = new double[length];
            Array.Copy(xyValues.XValues.ToArray(), x, length);
            Array.Copy(xyValues.YValues.ToArray(), y, length);

            curve.XValues.Values = x.ToList();
            curve.YValues.Values = y.ToList();
        }
        
        /// <summary>
        /// Returns a new list holding the same values. A null sourceArray throws at the Length
        /// read, and an empty array gives an empty list.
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
