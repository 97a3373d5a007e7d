/*
 * Turns a stored curve entity into an editable curve model for evaluation. It maps time
 * corrections, injections, axis types and units, ligand immobilization data and the x/y points
 * into a raw-data model. It then wraps that raw model with the evaluation's data edits and the
 * injection index converter. The flow cell pairs decide whether the sensorgram is a reference or
 * an active one. The cycle's lock state is passed on to the inject factory, which makes every
 * injection lock and user variable of a locked cycle read-only.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Globalization;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.DataGenerators;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    internal static class CurveDataModelFactory
    {
        public static EditableCurveDataModel CreateCurveDataModel(
            Curve entity,
            CycleDataModel cycle,
            InjectionIndexConverter injectionIndexConverter,
            EvaluationDataEditsModel dataEdits,
            FlowCellPairsModel flowCellPairsModel,
            bool isCycleLocked)
        {
            // Curves without a type are rejected outright; any other curve type proceeds.
            if (entity.CurveType == Solrato.Platform20.DAL.Entity.Models.CurveType.None)
            {
                throw new ArgumentException("Sensorgram type not supported " + entity.CurveType, nameof(entity));
            }

            // Each correction keeps its id, start time and amount; ToList materialises them so the
            // raw model does not hold a lazy query over the entity.
            var timeCorrections = entity.TimeCorrections.Select(CreateTimeCorrectionDataModel).ToList();
            var injects = InjectDataDataModelFactory.CreateInjectDataDataModels(isCycleLocked, entity.InjectDataCollection).ToList();
            var spot = entity.Spot;
            // A spot whose flow cell appears as the reference in any pair is Ref; every other flow
            // cell, including one that is in no pair, is Act.
            var sensorgramType = flowCellPairsModel.ContainsReferenceFlowCell(spot.FlowCell) ? SensorgramType.Ref : SensorgramType.Act;
            // Example: run id R1, cycle 3, channel 2, flow cell 4 gives the key "R1, Cy 3, Ch 2,
            // Fc 4"; invariant formatting keeps the numbers the same under any culture.
            var stringKey = new StringKey(string.Format(
                NumberFormatInfo.InvariantInfo,
                "{0}, Cy {1}, Ch {2}, Fc {3}",
                cycle.RunId, entity.Cycle.CycleNumber,
                spot.FlowChannel, spot.FlowCell));
            XyValues xy = entity.CreateXyValues();

            // Materialised to arrays so the raw model gets fixed point data rather than sequences
            // that enumerate the curve again.
            var xArray = xy.XValues.ToArray();
            var yArray = xy.YValues.ToArray();

            var axis = new Axis(
                entity.AxisTypeX.Type,
                entity.AxisTypeX.Unit,
                entity.AxisTypeY.Type,
                entity.AxisTypeY.Unit);

            var rawData = new RawDataCurveDataModel(
                timeCorrections,
                stringKey,
                axis,
                injects,
                cycle,
                xArray,
                yArray,
                CreateImmobilizationDataModel(entity),
                spot.FlowChannel,
                spot.FlowCell.ToFlowCellType(),
                sensorgramType);
            // The raw data stays separate from the edits, so edits are applied through the
            // editable model rather than written into the raw arrays.
            return new EditableCurveDataModel(rawData, dataEdits, injectionIndexConverter);
        }

        private static TimeCorrectionDataModel CreateTimeCorrectionDataModel(TimeCorrection entity)
        {
            return new TimeCorrectionDataModel(entity.TimeCorrectionId, entity.FromTime, entity.Correction);
        }

        private static ImmobilizationDataModel CreateImmobilizationDataModel(Curve entity)
        {
            // Finds the chip spot on the run's chip whose spot id matches this curve's spot,
            // skipping chip spots without a spot. If the run has no chip or nothing matches, the
            // ligand name, weight and level all stay null.
            var chipSpot = entity.Cycle.Run.Chip?.ChipSpots.FirstOrDefault(c => c.Spot != null && c.Spot.SpotId == entity.Spot.SpotId);
            var ligandName = chipSpot?.LigandName;
            var molecularWeight = chipSpot?.MolecularWeight;
            var immobilizationLevel = chipSpot?.ImmobilizationLevel;

            return new ImmobilizationDataModel(ligandName, molecularWeight, immobilizationLevel);
        }
    }
}
