using System.ComponentModel.Composition;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Control.ImmobilizationResult.Models;
using Solrato.Platform20.Control.ImmobilizationResult.Services;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// Result calculator, which is started everytime when a run is finished. It calculates all opened or immobilized chip spots,
    /// and updates the run for the results report.
    /// </summary>
    [Export(typeof(IStartMethodActivityProcessor))]
    public class ImmobilizationResultCalculator : IStartMethodActivityProcessor
    {
        /// <summary>
        /// Logging object
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImmobilizationResultCalculator"/> class.
        /// </summary>
        /// <param name="logHandler">Log handler as injected construction parameter</param>
        [ImportingConstructor]
        public ImmobilizationResultCalculator(ILogHandler logHandler)
        {
            // Create a logger for this class
            _logger = logHandler.GetLogger(typeof(ImmobilizationResultCalculator));
        }

        /// <summary>
        /// Don't take any action if a cycle finished
        /// </summary>
        /// <param name="run">run which cycle has just finished</param>
        /// <param name="cycle">cycle which just finished</param>
        public void CycleFinished(Run run, Cycle cycle)
        {
            // Do nothing here
        }

        /// <summary>
        /// Calculate results and update run object.
        /// </summary>
        /// <param name="run">run which has finished</param>
        /// <returns>Did nor requre user action</returns>
        public StartMethodActivityProcessorState RunFinished(Run run)
        {
            // Results are built from the unmodified chip. Run data is written before the chip is
            // replaced, because ChipType is read from run.Chip. ChipType is copied unchanged, so
            // the order only matters if that copy changes.
            var results = BuildResults(run);
            UpdateRunData(run, results);
            UpdateChipInformation(run, results);
            // Don't need any user interaction
            return StartMethodActivityProcessorState.ChipUpdated;
        }

        /// <summary>
        /// UpdateRunData
        /// </summary>
        /// <param name="run"><see cref="Run"/></param>
        /// <param name="results">List of <see cref="Result"/></param>
        private void UpdateRunData(Run run, List<Result> results)
        {
            _logger.Debug("Entering UpdateRunData Method");
            try
            {
                // The chip type is upper-cased with the invariant culture so that the export key
                // does not depend on the machine's locale.
                run.RunData = XmlResultRepositoryHandler.ExportResultToXml(run.Chip.ChipType.ToUpper(CultureInfo.InvariantCulture), results);
            }
            catch (Exception e)
            {
                _logger.Error("Failed to Update Run Data: " + e.Message);
                // The exception is rethrown after logging, so a failed export also stops the chip
                // update in RunFinished.
                throw;
            }
            finally
            {
                _logger.Debug("Exiting UpdateRunData Method");
            }
        }

        /// <summary>
        /// UpdateChipInformation
        /// </summary>
        /// <param name="run"><see cref="Run"/></param>
        /// <param name="results">List of <see cref="Result"/></param>
        private void UpdateChipInformation(Run run, List<Result> results)
        {
            _logger.Debug("Entering UpdateChipInformation Method");
            try
            {
                // A new chip version is recorded instead of editing the current one. Spots are
                // updated only on the copy, after the instrument and the run have been pointed at
                // it, so the previous version keeps its values.
                run.Chip = CreateNewChipVersion(run.Chip);
                run.Instrument.Chip = run.Chip;
                // The modification date is the run's creation date, not the current time. This
                // keeps it consistent with the ImmobilizationDate set on each result.
                run.Chip.LastModDate = run.CreateDate;

                foreach (ChipSpot chipSpot in run.Chip.ChipSpots)
                {
                    UpdateChipSpot(run, chipSpot, results);
                }
            }
            catch (Exception e)
            {
                _logger.Error("Failed to update chip information: " + e.Message);
                throw;
            }
            finally
            {
                _logger.Debug("Exiting UpdateChipInformation Method");
            }
        }

        /// <summary>
        /// CreateNewChipVersion
        /// </summary>
        /// <param name="originalChip"><see cref="Chip"/></param>
        /// <returns><see cref="Chip"/></returns>
        private static Chip CreateNewChipVersion(Chip originalChip)
        {
            // ChipId is kept and ChipVersion is incremented, so the copy is identified by the pair
            // of ChipId and ChipVersion. Each spot receives a fresh ChipSpotId so that the copied
            // spots do not collide with the spots of the previous version.
            var duplicatedChip = new Chip
            {
                ChipId = originalChip.ChipId,
                ChipVersion = originalChip.ChipVersion + 1,
                LotNumber = originalChip.LotNumber,
                FirstDockDate = originalChip.FirstDockDate,
                LastModDate = originalChip.LastModDate,
                LastUseDate = originalChip.LastUseDate,
                Name = originalChip.Name,
                ChipType = originalChip.ChipType,
                Comments = originalChip.Comments
            };

            foreach (ChipSpot originalChipSpot in originalChip.ChipSpots)
            {
                duplicatedChip.ChipSpots.Add(
                    new ChipSpot
                    {
                        ChipSpotId = SequentialGuidGenerator.NewSequentialGuid(),
                        LigandName = originalChipSpot.LigandName,
                        ImmobilizationLevel = originalChipSpot.ImmobilizationLevel,
                        ImmobilizationDate = originalChipSpot.ImmobilizationDate,
                        Comments = originalChipSpot.Comments,
                        ContactTime = originalChipSpot.ContactTime,
                        MolecularWeight = originalChipSpot.MolecularWeight,
                        Spot = originalChipSpot.Spot,
                        State = originalChipSpot.State,
                        RunId = originalChipSpot.RunId
                    });
            }

            return duplicatedChip;
        }

        /// <summary>
        /// UpdateChipSpot
        /// </summary>
        /// <param name="run"><see cref="Run"/></param>
        /// <param name="chipSpot"><see cref="ChipSpot"/></param>
        /// <param name="results">List of <see cref="Result"/></param>
        private static void UpdateChipSpot(Run run, ChipSpot chipSpot, IEnumerable<Result> results)
        {
            // Spots without a Spot assignment cannot be matched to a flow cell or channel, so they
            // keep the values copied from the previous chip version.
            if (chipSpot.Spot == null)
            {
                return;
            }

            // When several results share the same flow cell and channel, for example from several
            // cycles, only the first one in build order is applied to the spot.
            var result = results.FirstOrDefault(
                result1 => result1.Channel == chipSpot.Spot.FlowChannel && result1.FlowCell == chipSpot.Spot.FlowCell);

            if (result == null)
            {
                return;
            }

            // A passed AimFor test that has no ligand injection must not overwrite the spot.
            // Without this check the spot's ligand, level and state would be replaced by the
            // placeholder values.
            if (IsLigandAimForTestInjectionFail(result))
            {
                return;
            }

            chipSpot.RunId = run.RunId;
            chipSpot.ContactTime = result.ContactTime;
            chipSpot.ImmobilizationLevel = result.ResponseFinal;
            chipSpot.ImmobilizationDate = result.ImmobilizationDate;
            chipSpot.LigandName = result.Ligand;
            chipSpot.MolecularWeight = result.MolecularWeight;
            chipSpot.Comments = result.Comments;
            chipSpot.State = result.State;
        }

        /// <summary>
        /// IsLigandAimForTestInjectionFail
        /// </summary>
        /// <param name="result"><see cref="Result"/></param>
        /// <returns>bool</returns>
        private static bool IsLigandAimForTestInjectionFail(Result result)
        {
            if (result.AimForResultType == AimForResultType.PreConcentrationTooSlow ||
                result.AimForResultType == AimForResultType.PreConcentrationTooFast)
            {
                // This matches only the placeholder that BuildResults creates for an AimFor cycle
                // without injections. Real injection results carry a ligand name or a flow, so
                // they are not filtered here.
                if (result.State == ChipSpotState.Unused && string.IsNullOrEmpty(result.Ligand) &&
                    result.ContactTime == 0 && result.Flow == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds results for immobilized cycles. returns empty list in case no results found.
        /// </summary>
        /// <param name="run">Run <see cref="Run"/></param>
        /// <returns>List with all results</returns>
        public static List<Result> BuildResults(Run run)
        {
            if (run == null)
            {
                throw new ArgumentNullException("run");
            }

            var results = new List<Result>();

            foreach (var cycle in run.Cycles)
            {
                var flowCells = GetFlowCells(cycle);

                int guidingFlowCell, guidingChannel, targetLevel;
                AimForResultType aimForResultType;
                var stepType = GetStepTypeAndAimForData(cycle, out guidingFlowCell, out guidingChannel, out targetLevel, out aimForResultType);

                var injectDatas = GetInjectDatas(cycle);

                // When an AimFor cycle has no ligand injection, one placeholder result is still
                // written for the guiding flow cell and channel. Its empty ligand, zero contact
                // time and zero flow are the pattern that IsLigandAimForTestInjectionFail
                // recognises. If the metadata keys are missing, the guiding values stay 0.
                if (stepType == StepType.AimFor && injectDatas.Count == 0)
                {
                    var result = new Result
                    {
                        RunId = run.RunId,
                        Channel = guidingChannel,
                        FlowCell = guidingFlowCell,
                        ContactTime = 0,
                        Flow = 0,
                        CycleType = cycle.StepName,
                        Ligand = string.Empty,
                        State = ChipSpotState.Unused,
                        ImmobilizationDate = run.CreateDate,
                        StepType = stepType,
                        GuidingFlowCell = guidingFlowCell,
                        GuidingChannel = guidingChannel,
                        TargetLevel = targetLevel,
                        AimForResultType = aimForResultType
                    };

                    results.Add(result);
                }

                foreach (var injectData in injectDatas)
                {
                    // Injections are skipped when their flow cell has no sample curve with inject
                    // data in this cycle, or when the curve is marked as not used.
                    if (flowCells.Contains(injectData.Curve.Spot.FlowCell) == false || injectData.Curve.IsUsed == false)
                    {
                        continue;
                    }

                    // The flow cell and channel of the curve's spot become the result's key.
                    // UpdateChipSpot later matches chip spots on exactly this pair.
                    var result = BuildResult(run, injectData.Curve.Spot.FlowCell, injectData.Curve.Spot.FlowChannel, cycle, injectData, stepType, guidingFlowCell, guidingChannel, targetLevel, aimForResultType);

                    results.Add(result);

                    // Create new instances for AimFor pass values
                    if (new[] { 2, 4, 6 }.Contains(result.FlowCell))
                    {
                        var nextFlowCell = result.FlowCell;

                        // Only one blank result is added per odd flow cell and channel: it is
                        // skipped when any result for flow cell N-1 on this channel already
                        // exists, whether it came from an earlier cycle or from a real injection
                        // into N-1. Because injections are ordered by channel and then flow cell,
                        // an injection into flow cell 1 is handled before flow cell 2 on the same
                        // channel, so a real result there prevents the blank. For example, an
                        // injection into flow cell 4 on channel 2 adds a blank for flow cell 3 on
                        // channel 2 only if flow cell 3 has sample curves with inject data in this
                        // cycle.
                        if (flowCells.Any(fc => fc == nextFlowCell - 1) && !results.Any(x => x.FlowCell == nextFlowCell - 1 && x.Channel == result.Channel))
                        {
                            var blankResult = new Result
                            {
                                RunId = result.RunId,
                                Channel = result.Channel,
                                FlowCell = result.FlowCell - 1,
                                ContactTime = 0, //Dummy value
                                Flow = result.Flow,
                                CycleType = result.CycleType,
                                Ligand = "Blank immobilization",
                                State = ChipSpotState.ActivatedDeactivated,
                                ImmobilizationDate = run.CreateDate,
                                StepType = stepType,
                                GuidingFlowCell = guidingFlowCell,
                                GuidingChannel = guidingChannel,
                                TargetLevel = targetLevel,
                                AimForResultType = aimForResultType
                            };
                            results.Add(blankResult);
                        }
                    }
                }
            }

            return results;
        }

        #region Parse Results

        /// <summary>
        /// Parses CycleMetaData for step type and aim for metadata.
        /// </summary>
        /// <param name="cycle">Cycle <see cref="Cycle"/></param>
        /// <param name="guidingFlowCell">AimFor Guiding FlowCell Value. Returns 0 when no value is present.</param>
        /// <param name="guidingChannel">AimFor Guiding Channel Value. Returns 0 when no value is present.</param>
        /// <param name="targetLevel">AimFor Target Flowcell</param>
        /// <param name="aimForResultType">Result type. <see cref="AimForResultType"/></param>
        /// <returns>Step Type</returns>
        private static StepType GetStepTypeAndAimForData(Cycle cycle, out int guidingFlowCell, out int guidingChannel, out int targetLevel, out AimForResultType aimForResultType)
        {
            var stepType = StepType.Default;
            guidingFlowCell = 0;
            guidingChannel = 0;
            targetLevel = 0;
            aimForResultType = AimForResultType.Default;

            var metaData = cycle.CycleMetaDataCollection.FirstOrDefault(x => x.Key == "StepType");

            if (metaData != null)
            {
                if (metaData.Value == "AimFor")
                {
                    stepType = StepType.AimFor;
                }

                if (stepType == StepType.AimFor)
                {
                    // Metadata values are parsed with the invariant culture. A value that is
                    // present but not an integer throws a FormatException, which aborts
                    // BuildResults and the whole RunFinished.
                    guidingFlowCell = cycle.CycleMetaDataCollection.Any(x => x.Key == "GuidingFlowCell")
                        ? int.Parse(cycle.CycleMetaDataCollection.First(x => x.Key == "GuidingFlowCell").Value, CultureInfo.InvariantCulture)
                        : 0; // 0 equals undefined
                    guidingChannel = cycle.CycleMetaDataCollection.Any(x => x.Key == "GuidingChannel")
                        ? int.Parse(cycle.CycleMetaDataCollection.First(x => x.Key == "GuidingChannel").Value, CultureInfo.InvariantCulture)
                        : 0;
                    targetLevel = cycle.CycleMetaDataCollection.Any(x => x.Key == "TargetFlowCell")
                        ? int.Parse(cycle.CycleMetaDataCollection.First(x => x.Key == "TargetFlowCell").Value, CultureInfo.InvariantCulture)
                        : 0;

                    // These checks are not exclusive. When several of these events occur in one
                    // cycle, the last matching check wins, so a later event overrides an earlier
                    // one. For example, events 97 and 100 together yield
                    // AimForOutOfLigand.
                    if (cycle.CycleEvents.Any(x => x.EventId == 96))
                    {
                        aimForResultType = AimForResultType.PreConcentrationTooSlow;
                    }
                    if (cycle.CycleEvents.Any(x => x.EventId == 97))
                    {
                        aimForResultType = AimForResultType.PreConcentrationTooFast;
                    }
                    if (cycle.CycleEvents.Any(x => x.EventId == 99))
                    {
                        aimForResultType = AimForResultType.AimForTargetLevelReached;
                    }
                    if (cycle.CycleEvents.Any(x => x.EventId == 100))
                    {
                        aimForResultType = AimForResultType.AimForOutOfLigand;
                    }
                    if (cycle.CycleEvents.Any(x => x.EventId == 101))
                    {
                        aimForResultType = AimForResultType.AimForMaxNoPulses;
                    }
                    if (cycle.CycleEvents.Any(x => x.EventId == 102))
                    {
                        aimForResultType = AimForResultType.AimForResponseDecrease;
                    }
                }

            }

            return stepType;
        }

        /// <summary>
        /// Gets InjectData for cycle. Used to check for Ligand inject. Excludes DecisionHoldTime data.
        /// </summary>
        /// <param name="cycle">Cycle <see cref="Cycle"/></param>
        /// <returns>List of filtered InjectData</returns>
        private static List<InjectData> GetInjectDatas(Cycle cycle)
        {
            // Each sample curve contributes at most its first Inject entry. The curve-type test
            // sits inside the predicate, so curves of other types yield null and are then dropped.
            return (from curve in cycle.Curves
                    select curve.InjectDataCollection.FirstOrDefault(x => x.InjectType == InjectionType.Ligand && curve.CurveType == CurveType.Sensorgram)
                        into ligandInjectData
                        where ligandInjectData != null
                        orderby ligandInjectData.Curve.Spot.FlowChannel, ligandInjectData.Curve.Spot.FlowCell
                        select ligandInjectData).ToList();
        }

        /// <summary>
        /// Gets FlowCells. Used to check if FlowCell exists
        /// </summary>
        /// <param name="cycle">Cycle <see cref="Cycle"/></param>
        /// <returns>List of FlowCells</returns>
        private static List<short> GetFlowCells(Cycle cycle)
        {
            var spots = (from curve in cycle.Curves
                         where curve.InjectDataCollection.Count > 0 && curve.CurveType == CurveType.Sensorgram
                         select curve.Spot.FlowCell).ToList();

            // A flow cell can appear on several channels, so duplicate flow cell numbers are
            // removed.
            return spots.Distinct().ToList();
        }

        /// <summary>
        /// Build Result
        /// </summary>
        /// <param name="run">Run <see cref="Run"/></param>
        /// <param name="flowCell">FlowCell number</param>
        /// <param name="channel">Channel number</param>
        /// <param name="cycle">Cycle <see cref="Cycle"/></param>
        /// <param name="injectData">InjectData <see cref="InjectData"/></param>
        /// <param name="stepType">Step type of the cycle <see cref="StepType"/></param>
        /// <param name="guidingFlowCell">AimFor Guiding Flowcell</param>
        /// <param name="guidingChannel">AimFor Guiding Channel</param>
        /// <param name="targetLevel">AimFor Target Flowcell</param>
        /// <param name="aimForResultType">Result type. <see cref="AimForResultType"/></param>
        /// <returns>Constructed Result <see cref="Result"/></returns>
        public static Result BuildResult(Run run, int flowCell, int channel, Cycle cycle, InjectData injectData, StepType stepType, int guidingFlowCell, int guidingChannel, int targetLevel, AimForResultType aimForResultType)
        {
            if (run == null)
            {
                throw new ArgumentNullException("run");
            }
            if (cycle == null)
            {
                throw new ArgumentNullException("cycle");
            }
            if (injectData == null)
            {
                throw new ArgumentNullException("injectData");
            }

            var result = new Result
            {
                RunId = run.RunId,
                Channel = channel,
                FlowCell = flowCell,
                ContactTime = injectData.ContactTime ?? 0,
                Flow = (int)injectData.Flow,
                CycleType = cycle.StepName,
                Ligand = injectData.Solution,
                MolecularWeight = (int?)injectData.MolecularWeight,
                ImmobilizationDate = run.CreateDate,
                Comments = "",
                StepType = stepType,
                GuidingFlowCell = guidingFlowCell,
                GuidingChannel = guidingChannel,
                TargetLevel = targetLevel,
                AimForResultType = aimForResultType
            };

            // Only a finished run marks a spot as immobilized. Device failures and aborted runs
            // leave the spot open for manual immobilization, while aborting and all other states
            // mark it as not immobilized.
            switch (run.State)
            {
                case RunState.Ready:
                    result.State = ChipSpotState.Active;
                    break;
                case RunState.Failed:
                    result.State = ChipSpotState.Unused;
                    break;
                case RunState.Aborted:
                    result.State = ChipSpotState.Unused;
                    break;
                default:
                    result.State = ChipSpotState.None;
                    break;
            }

            result.ResponseBound = CalculateResponseBound(injectData.Curve.ReportPoints);
            result.ResponseFinal = CalculateResponseFinal(injectData.Curve.ReportPoints);

            return result;
        }

        /// <summary>
        /// Calculate the bounded resonance signal
        /// </summary>
        /// <param name="reportPoints">ReportPoint list of the curve</param>
        /// <returns>Bounded resonance signal</returns>
        protected static double? CalculateResponseBound(ICollection<ReportPoint> reportPoints)
        {
            double? responseBound = null;
            var reportPointLigandBefore = reportPoints.FirstOrDefault(x => x.Name == "BeforeLigand");
            var reportPointLigandAfter = reportPoints.FirstOrDefault(x => x.Name == "AfterLigand");

            if (reportPointLigandBefore != null && reportPointLigandAfter != null)
            {
                if (reportPointLigandAfter.AbsoluteResponse != null && reportPointLigandBefore.AbsoluteResponse != null)
                {
                    // The result is null unless both report points exist and both have a response.
                    // For example, an AfterLigand response of 1500 and a BeforeLigand response of
                    // 200 give 1300.
                    responseBound = reportPointLigandAfter.AbsoluteResponse - reportPointLigandBefore.AbsoluteResponse;
                }
            }

            return responseBound;
        }

        /// <summary>
        /// Calculate the final resonance signal. This means the difference between base line before ligand inject and after ligand injection
        /// </summary>
        /// <param name="reportPoints">ReportPoint list of the curve</param>
        /// <returns>Final resonance signal</returns>
        protected static double? CalculateResponseFinal(ICollection<ReportPoint> reportPoints)
        {
            double? responseFinal = null;
            var ligandBefore = reportPoints.FirstOrDefault(x => x.Name == "BeforeLigand");
            ReportPoint baselineBeforeLigand = null;
            if (ligandBefore != null)
            {
                // The baseline used is the latest baseline report point strictly before
                // BeforeLigand. If there is no BeforeLigand point, or no earlier baseline point,
                // the result stays null.
                baselineBeforeLigand = reportPoints.Where(x => (x.BaseLine && (x.Time < ligandBefore.Time))).OrderByDescending(y => y.Time).FirstOrDefault();
            }
            var immobilizedPoint = reportPoints.FirstOrDefault(x => x.Name == "Immobilized");

            if (baselineBeforeLigand != null && immobilizedPoint != null)
            {
                if (immobilizedPoint.AbsoluteResponse != null && baselineBeforeLigand.AbsoluteResponse != null)
                {
                    // For example, an Immobilized response of 5200 and a baseline response of 1200
                    // give a final level of 4000. This value becomes the spot's
                    // ImmobilizationLevel.
                    responseFinal = immobilizedPoint.AbsoluteResponse - baselineBeforeLigand.AbsoluteResponse;
                }
            }

            return responseFinal;
        }

        #endregion
    }
}
