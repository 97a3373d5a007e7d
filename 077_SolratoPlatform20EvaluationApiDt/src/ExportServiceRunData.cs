/*
 * Builds the run section of an evaluation export from a set of curve models. ExportRunData
 * attaches a new RunData to the given EvaluationData, lets AddRuns fill in one Run per distinct
 * run, and then adds one RunCurve per curve. AddRuns and AddConcentrationUnitsForRun derive runs,
 * run infos and per-injection-type concentration units from the same curve list. MapInjection,
 * MapReportPoint and the smaller Create and Map helpers turn injections, sub-injections, user
 * variables, report points and plates into transfer objects. Numbers are wrapped through
 * DoubleBase64Factory, and enums pass through EnumHelper.MapByName and then
 * EnumDataConverter.ToEnumData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using InsightEvaluationDataTransferObjects = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using EvaluationData = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationData;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService
{
    /// <summary>
    /// Holds only static members: ExportRunData is the entry point and every other method is a
    /// private mapping helper it reaches directly or through MapInjection.
    /// </summary>
    internal class ExportServiceRunData: ExportServiceEvaluationItemBase
    {
        /// <summary>
        /// Assigns the new RunData to evaluationData before filling it, so the caller's object
        /// already holds the partly built run data if a later mapping step throws. The
        /// EvaluationExportResult returned is newly constructed and carries nothing produced by the
        /// mapping.
        /// </summary>
        public static EvaluationExportResult ExportRunData(
            string itemName,
            IEnumerable<ICurveDataModel> curves,
            IConcentrationUnitProvider concentrationUnitProvider,
            EvaluationPropertiesViewModel evaluationPropertiesViewModel,
            EvaluationData evaluationData)
        {
            var runData = new RunData();
            evaluationData.RunData = runData;

            // Materializes the curves once so AddRuns and the loop below walk the same list, and
            // so it can be passed where an IReadOnlyCollection is expected.
            var curveList = curves.ToList();

            // Runs are built before any curve is added, so runData.Runs is complete before the
            // curve list starts to fill; AddRuns throws if some run has no matching run info, and
            // then no curves are added.
            AddRuns(runData, curveList, concentrationUnitProvider, evaluationPropertiesViewModel);
            
            foreach(var curve in curveList)
            {
                var runCurve = new RunCurve();
                // The curve key is exported in its string form through AsString.
                runCurve.CurveKey = curve.CurveKey.AsString();

                // X values are cast one by one to double, while Y values are handed over as a list
                // without a cast.
                runCurve.XValues = new DoubleArrayBase64(curve.XyValues.XValues.Select(x => (double)x).ToList());
                runCurve.YValues = new DoubleArrayBase64(curve.XyValues.YValues.ToList());
                runCurve.RunId = curve.CurveOrigin.RunId;
                runCurve.RunNumber = curve.CurveOrigin.RunNumber;
                runCurve.CycleNumber = curve.Cycle.CycleNumber;
                runCurve.FlowChannel = curve.CurveOrigin.FlowChannel;

                // Injections are assigned only when the curve has at least one injection model;
                // for a curve without injections the property keeps whatever value RunCurve starts
                // with.
                if (curve.InjectionModels.Any())
                {
                    runCurve.Injections = new List<RunCurveInjection>();

                    runCurve.Injections.AddRange(curve.InjectionModels.Select(MapInjection));
                }

                // Each report point returned by AllReportPoints becomes one RunCurveReportPoint,
                // in the same order.
                runCurve.ReportPoints = curve.AllReportPoints().Select(rp => MapReportPoint(rp)).ToList();

                runCurve.SensorgramType = ExportServiceCurveHelper.CreateSensorgramType(curve.CurveOrigin);
                runCurve.AnalysisStepName = curve.CurveOrigin.AnalysisStepName;
                // The step purpose is first mapped into the transfer enum StepPurposeDataModelType
                // by EnumHelper.MapByName and then wrapped by EnumDataConverter.
                runCurve.AnalysisStepPurpose = EnumDataConverter.ToEnumData(EnumHelper
                                                .MapByName<InsightEvaluationDataTransferObjects.StepPurposeDataModelType>(curve.CurveOrigin.AnalysisStepPurpose));
                // Temperature goes through the nullable factory, so a curve origin without a
                // temperature still exports.
                runCurve.Temperature = DoubleBase64Factory.CreateNullableDoubleBase64(curve.CurveOrigin.Temperature);

                // Curves are appended in input order, so the exported order matches the order of
                // the curves argument.
                runData.Curves.Add(runCurve);
            }

            return new EvaluationExportResult();
        }

        /// <summary>
        /// Distinct compares the anonymous pair of RunId and RunNumber by value. For example,
        /// curves with runs (7, 1), (7, 1) and (7, 2) yield two Run objects, both with RunId 7.
        /// </summary>
        private static void AddRuns(RunData runData,
                                    IReadOnlyCollection<ICurveDataModel> curves,
                                    IConcentrationUnitProvider concentrationUnitProvider,
                                    EvaluationPropertiesViewModel evaluationPropertiesViewModel)
        {
            var runs = curves.Select(c => new { c.CurveOrigin.RunId, c.CurveOrigin.RunNumber })
                .Distinct()
                .Select(r => new Run { RunId = r.RunId, RunNumber = r.RunNumber })
                .ToList();
            
            // Run infos come from the evaluation properties view model, not from the curves, so
            // every RunId seen in the curves must also be known there.
            var runInfos = ExportServiceEvaluationProperties.CreateRunInfos(evaluationPropertiesViewModel);

            foreach (var run in runs)
            {
                // Concentration units are added before the run info is looked up, so they are
                // already on the run if the lookup below throws.
                AddConcentrationUnitsForRun(run, concentrationUnitProvider, curves);

                // Single throws when no run info or more than one has this RunId. Two Runs that
                // share a RunId but differ in RunNumber both receive the same run info.
                run.RunInfo = runInfos.Single(runInfo => runInfo.RunId.Equals(run.RunId));
            }

            // Replaces runData.Runs with the finished list only after every run has its units and
            // run info.
            runData.Runs = runs;
        }

        /// <summary>
        /// Collects the injections of every curve whose RunId equals this run's RunId and groups
        /// them by injection type. Each type present therefore gets exactly one concentration unit
        /// entry, however many curves or injections carry it. A run whose curves have no injections
        /// gets no entries, and runs sharing a RunId get identical lists.
        /// </summary>
        private static void AddConcentrationUnitsForRun(Run run, IConcentrationUnitProvider concentrationUnitProvider, IReadOnlyCollection<ICurveDataModel> curves)
        {
            var injectionTypes = curves
                .Where(c => c.CurveOrigin.RunId.Equals(run.RunId))
                .SelectMany(c => c.InjectionModels)
                .GroupBy(i => i.InjectionTypeAndIndexModel.InjectionType)
                .ToList();

            foreach (var injectionType in injectionTypes)
            {
                var injectionTypeModel = injectionType.Key;

                // The unit is asked of the provider per run and injection type, so the same
                // injection type can export different units in different runs.
                var concentrationUnit = concentrationUnitProvider.GetConcentrationUnit(run.RunId, injectionTypeModel);

                // The unit is stored twice: as a transfer enum mapped by name and as the display
                // string from ToStringForDisplay.
                var runConcentrationUnit = new RunConcentrationUnit
                {
                    InjectionType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<InsightEvaluationDataTransferObjects.InjectionDataModelType>(injectionTypeModel)),
                    ConcentrationUnitType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<InsightEvaluationDataTransferObjects.RunSourceData.ConcentrationUnitDataModelType>(concentrationUnit)),
                    ConcentrationUnitAsDisplayString = concentrationUnit.ToStringForDisplay()
                };

                run.ConcentrationUnits.Add(runConcentrationUnit);
            }
        }

        /// <summary>
        /// Fills the fields every injection shares, then lets the switch add exactly one
        /// type-specific part, then maps the sub-injections. The result is used once per injection
        /// model of a curve through the Select in ExportRunData.
        /// </summary>
        private static RunCurveInjection MapInjection(IInjectionModel injectionModel)
        {
            // InjectionTypeSpecific starts as an empty object so the switch below only has to set
            // one of its members. UserDefinedVariables keep the source order.
            var runCurveInjection = new RunCurveInjection
            {
                InjectionName = injectionModel.InjectionName
                , InjectionType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<InsightEvaluationDataTransferObjects.InjectionDataModelType>(injectionModel.InjectionType))
                , Index = injectionModel.InjectionTypeAndIndexModel.Index

                , UniqueConcentration = DoubleBase64Factory.CreateNullableDoubleBase64(injectionModel.UniqueConcentration)
                , FlowRate = DoubleBase64Factory.CreateNullableDoubleBase64(injectionModel.FlowRate)
                , StartTime = DoubleBase64Factory.CreateDoubleBase64(injectionModel.StartTime)
                , StopTime = DoubleBase64Factory.CreateNullableDoubleBase64(injectionModel.StopTime)
                , DissociationTime = injectionModel.DissociationTime
                , DissociationEndTime = DoubleBase64Factory.CreateNullableDoubleBase64(injectionModel.DissociationEndTime)
                , ReadyTime = DoubleBase64Factory.CreateDoubleBase64(injectionModel.ReadyTime)

                , MixSolution = injectionModel.MixSolution
                , MixFraction = injectionModel.MixFraction
                , Dilution = DoubleBase64Factory.CreateNullableDoubleBase64(injectionModel.Dilution)

                , UserDefinedVariables = injectionModel.UserDefinedVariables.Select(MapUserDefinedVariable).ToList()

                , InjectionTypeSpecific = new InjectionTypeSpecific()
            };

            // Cases are tested from top to bottom and the first interface the model implements
            // wins. A model matching none of them leaves InjectionTypeSpecific with no member set,
            // but the common fields and sub-injections are still exported.
            switch (injectionModel)
            {
                case IInjectionModelCommon injectionCommon:
                    runCurveInjection.InjectionTypeSpecific.BasicInjection = CreateRunCurveInjectionBasic(injectionCommon);
                    break;

                case IInjectionModelAba aba:
                    runCurveInjection.InjectionTypeSpecific.AbaInjection = CreateAbaInjection(aba);
                    break;

                // A dual injection exports its A and B parts through the same helper, giving both
                // the same transfer shape.
                case IInjectionModelDual dual:
                    runCurveInjection.InjectionTypeSpecific.DualInjection = new RunCurveInjectionDual
                    {
                        A = CreateRunCurveSubInjectionDataDualAndPoly(dual.A)
                        , B = CreateRunCurveSubInjectionDataDualAndPoly(dual.B)
                    };
                    break;

                // A poly injection exports its five parts, A to E, through the same helper used
                // for dual injections.
                case IInjectionModelPoly poly:
                    runCurveInjection.InjectionTypeSpecific.PolyInjection = new RunCurveInjectionPoly
                    {
                        A = CreateRunCurveSubInjectionDataDualAndPoly(poly.A)
                        , B = CreateRunCurveSubInjectionDataDualAndPoly(poly.B)
                        , C = CreateRunCurveSubInjectionDataDualAndPoly(poly.C)
                        , D = CreateRunCurveSubInjectionDataDualAndPoly(poly.D)
                        , E = CreateRunCurveSubInjectionDataDualAndPoly(poly.E)
                    };
                    break;

                // Inject-and-elute settings carry two plates, analyte and target, each built from
                // its own identity and position pair.
                case IInjectionModelInjectAndElute injectAndEluteSettings:
                    runCurveInjection.InjectionTypeSpecific.InjectAndEluteInjection = new RunCurveInjectionInjectAndElute
                    {
                        AnalyteSolution = injectAndEluteSettings.AnalyteSolution
                        , AnalyteControlType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<InsightEvaluationDataTransferObjects.ControlDataModelType>(injectAndEluteSettings.AnalyteControlType))
                        , AnalytePlate = CreatePlate(injectAndEluteSettings.AnalytePlateIdentity, injectAndEluteSettings.AnalytePosition)
                        , ContactTime = injectAndEluteSettings.ContactTime
                        , WashSolution = injectAndEluteSettings.WashSolution
                        , EluentSolution = injectAndEluteSettings.EluentSolution
                        , IncubationTime = injectAndEluteSettings.IncubationTime
                        , DepositionSolution = injectAndEluteSettings.DepositionSolution
                        , DepositionVolume = injectAndEluteSettings.DepositionVolume
                        , TargetPlate = CreatePlate(injectAndEluteSettings.TargetPlateIdentity, injectAndEluteSettings.TargetPosition)
                        , Repetitions = injectAndEluteSettings.Repetitions
                    };
                    break;
            }

            //sub injections
            var subInjections = injectionModel.SubInjections(SubInjectionFilter.All)
                .Cast<InjectDataDataModel>()
                .Select((subInjection, index) => new RunCurveSubInjection
                {
                    InjectionType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<InsightEvaluationDataTransferObjects.InjectionDataModelType>(subInjection.InjectType))
                    , StartTime = DoubleBase64Factory.CreateDoubleBase64(subInjection.StartTime)
                    , StopTime = DoubleBase64Factory.CreateNullableDoubleBase64(subInjection.StopTime)
                    , DissociationEndTime = DoubleBase64Factory.CreateNullableDoubleBase64(subInjection.DissociationEndTime)
                    , ContactTime = subInjection.ContactTime
                    , DissociationTime = subInjection.DissociationTime
                    , Flow = DoubleBase64Factory.CreateDoubleBase64(subInjection.Flow)

                    , SubInjectionIndex = (short)(index)
                    , Solution = subInjection.Solution
                    , ControlType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<InsightEvaluationDataTransferObjects.ControlDataModelType>(subInjection.ControlType))
                    , Concentration = DoubleBase64Factory.CreateNullableDoubleBase64(
                        FloatConverter.ConvertToDoubleKeepPrecision(subInjection.Concentration))
                    , MolecularWeight = DoubleBase64Factory.CreateNullableDoubleBase64(
                        FloatConverter.ConvertToDoubleKeepPrecision(subInjection.MolecularWeight))

                    , Plate = CreatePlate(subInjection.PlateIdentity, subInjection.Position)
                    , DepositionVolume = subInjection.DepositionVolume
                }).ToList();

            // Sub-injections come from SubInjections(SubInjectionFilter.All), and each must be an
            // InjectDataDataModel, because Cast throws InvalidCastException otherwise.
            // SubInjectionIndex is the zero-based position in that sequence, so three
            // sub-injections get 0, 1 and 2 as shorts. Concentration and molecular weight pass
            // through FloatConverter.ConvertToDoubleKeepPrecision before wrapping, unlike the dual
            // and poly helpers, which wrap them directly.
            runCurveInjection.SubInjections = subInjections;

            return runCurveInjection;
        }

        /// <summary>
        /// This overload and the next build the same RunCurveSubInjectionDataDualAndPoly. Which
        /// overload a call reaches is fixed at compile time by the static type of the argument, so
        /// dual.A and poly.A may take different overloads.
        /// </summary>
        private static RunCurveSubInjectionDataDualAndPoly CreateRunCurveSubInjectionDataDualAndPoly(ISubInjectionData subInjectionDataDualAndPoly)
        {
            return new RunCurveSubInjectionDataDualAndPoly
            {
                Solution = subInjectionDataDualAndPoly.Solution
                , ControlType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<InsightEvaluationDataTransferObjects.ControlDataModelType>(subInjectionDataDualAndPoly.ControlType))
                , ContactTime = subInjectionDataDualAndPoly.ContactTime

                , Concentration = DoubleBase64Factory.CreateNullableDoubleBase64(subInjectionDataDualAndPoly.Concentration)
                , MolecularWeight = DoubleBase64Factory.CreateNullableDoubleBase64(subInjectionDataDualAndPoly.MolecularWeight)
                , Plate = CreatePlate(subInjectionDataDualAndPoly.PlateIdentity, subInjectionDataDualAndPoly.Position)
            };
        }

        /// <summary>
        /// Overload for ISubInjectionDataDual, filling the same six fields as the ISubInjectionData
        /// overload above.
        /// </summary>
        private static RunCurveSubInjectionDataDualAndPoly CreateRunCurveSubInjectionDataDualAndPoly(ISubInjectionDataDual subInjectionDataDual)
        {
            return new RunCurveSubInjectionDataDualAndPoly
            {
                Solution = subInjectionDataDual.Solution
                , ControlType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<InsightEvaluationDataTransferObjects.ControlDataModelType>(subInjectionDataDual.ControlType))
                , ContactTime = subInjectionDataDual.ContactTime
                , Concentration = DoubleBase64Factory.CreateNullableDoubleBase64(subInjectionDataDual.Concentration)
                , MolecularWeight = DoubleBase64Factory.CreateNullableDoubleBase64(subInjectionDataDual.MolecularWeight)
                , Plate = CreatePlate(subInjectionDataDual.PlateIdentity, subInjectionDataDual.Position)
            };
        }

        /// <summary>
        /// An ABA injection exports two plates, the main one and the flanking one, each from its
        /// own identity and position. It also carries the flanking solution and the pre-analyte
        /// contact time, with no concentration.
        /// </summary>
        private static RunCurveInjectionAba CreateAbaInjection(IInjectionModelAba aba)
        {
            return new RunCurveInjectionAba
            {

                Solution = aba.Solution
                , ControlType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<InsightEvaluationDataTransferObjects.ControlDataModelType>(aba.ControlType))
                , MolecularWeight = DoubleBase64Factory.CreateNullableDoubleBase64(aba.MolecularWeight)
                , ContactTime = aba.ContactTime

                , AbaFlankingSolution = aba.AbaFlankingSolution
                , AbaFlankingPlate = CreatePlate(aba.AbaFlankingPlateIdentity, aba.AbaFlankingPosition)
                , AbaPreAnalyteContactTime = aba.AbaPreAnalyteContactTime

                , Plate = CreatePlate(aba.PlateIdentity, aba.Position)
            };
        }

       
        /// <summary>
        /// The basic injection carries only solution, control type, molecular weight and contact
        /// time, with no plate or concentration.
        /// </summary>
        private static RunCurveInjectionBasic CreateRunCurveInjectionBasic(IInjectionModelCommon injectionCommon)
        {
            return new RunCurveInjectionBasic
            {
                Solution = injectionCommon.Solution
                , ControlType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<InsightEvaluationDataTransferObjects.ControlDataModelType>(injectionCommon.ControlType))
                , MolecularWeight = DoubleBase64Factory.CreateNullableDoubleBase64(injectionCommon.MolecularWeight)
                , ContactTime = injectionCommon.ContactTime
            };
        }

        /// <summary>
        /// The numeric and text flags are checked separately, so a variable can export both values,
        /// one of them, or neither. A value whose flag is false is exported as null.
        /// </summary>
        private static RunCurveUserDefinedVariable MapUserDefinedVariable(IUserDefinedVariable srcUserDefinedVariable)
        {
            return new RunCurveUserDefinedVariable
            {
                Key = srcUserDefinedVariable.Key,
                IsNumericalValue = srcUserDefinedVariable.IsNumericalValue,
                NumericalValue = srcUserDefinedVariable.IsNumericalValue ? DoubleBase64Factory.CreateNullableDoubleBase64(srcUserDefinedVariable.NumericalValue) : null,
                TextValue = srcUserDefinedVariable.IsTextValue ? srcUserDefinedVariable.TextValue : null
            };
        }

        /// <summary>
        /// Time uses the non-nullable factory, so every report point must have a time; the
        /// response, deviation and slope values may be missing. The name is taken from the report
        /// point key.
        /// </summary>
        private static RunCurveReportPoint MapReportPoint(ReportPointDataModel rp)
        {
            return new RunCurveReportPoint
            {
                Name = rp.ReportPointDataModelKey.Name,
                Time = DoubleBase64Factory.CreateDoubleBase64(rp.Time),
                Window = rp.Window,
                AbsoluteResponse = DoubleBase64Factory.CreateNullableDoubleBase64(rp.AbsoluteResponse),
                RelativeResponse = DoubleBase64Factory.CreateNullableDoubleBase64(rp.RelativeResponse),
                StandardDeviation = DoubleBase64Factory.CreateNullableDoubleBase64(rp.StandardDeviation),
                Slope = DoubleBase64Factory.CreateNullableDoubleBase64(rp.Slope),
                LinearRegressionStandardDeviation = DoubleBase64Factory.CreateNullableDoubleBase64(rp.LinearRegressionStandardDeviation),
                IsBaseline = rp.IsBaseline
            };
        }

        /// <summary>
        /// Shared by every plate reference in this file; identity and position are copied
        /// unchanged, with no check of either value.
        /// </summary>
        private static Plate CreatePlate(string identity, string position)
        {
            return new Plate
            {
                Identity = identity,
                Position = position
            };
        }
    }
}
