/*
 * Runs the "aim for target level" ligand immobilization, which turns report-point responses into
 * injection command text for the next ligand pulse. PreConcentration evaluates a pre-concentration
 * run through PreConcentrationCalculations and, on success, puts the suggested first volume into
 * the process-wide PreConcentrationInfo singleton. FirstPulseAimForTargetLevel creates a new
 * LigandPulseCalculations, uses up that stored volume and returns the first inject command. Each
 * later call to PulseAimForTargetLevel feeds the newest Pulse report point to the same calculator,
 * which returns either the next inject command or a log-event text with the reason to stop.
 * FirstPulseAimForTargetLevel must run before PulseAimForTargetLevel, because the calculator is
 * null until then.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces.Immobilization;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Immobilization.Models.AimFor
{
    public class AimForTargetLevel : IAimForTargetLevel
    {
        // <summary>
        // Aim for singleton instance
        // </summary>
        private readonly PreConcentrationInfo _preConcentrationInfo = PreConcentrationInfo.Instance;

        private readonly ILogger _logger;
        /// <summary>
        /// Created fresh by FirstPulseAimForTargetLevel and used afterwards by
        /// PulseAimForTargetLevel, so it holds the running pulse state between calls.
        /// </summary>
        private LigandPulseCalculations _pulseCalculator;

        public AimForTargetLevel()
        {
            _logger = LogManager.GetLogger<AimForTargetLevel>(this);
            _pulseCalculator = null;

            // AimForReadyReasons.None has no entry; PulseAimForTargetLevel looks up this map only
            // for other reasons.
            _logEventDictionary = new Dictionary<AimForReadyReasons, string>
                                      {
                                          {AimForReadyReasons.TargetLevelReached, "LogEvent 99"},
                                          {AimForReadyReasons.OutOfLigand, "LogEvent 100"},
                                          {AimForReadyReasons.MaxNoPulses, "LogEvent 101"},
                                          {AimForReadyReasons.ResponseDecrease, "LogEvent 102"},
                                      };

            // Only Successful has the volume appended to its text, which is why its text ends in a
            // suffix.
            _logPreConcEventDictionary = new Dictionary<PreConcentrationResult, string>
                                             {
                                                 {PreConcentrationResult.TooSlow, "LogEvent 96"},
                                                 {PreConcentrationResult.TooFast, "LogEvent 97"},
                                                 {PreConcentrationResult.Successful, "LogEvent 98 -pv"},
                                             };
        }

        // <summary>
        // Calculates volume, number of repetitions and report point for settle period required for ligand immobilization method step.
        // </summary>
        // <returns>Log message & result of pre concentration</returns>
        public ValueTuple<string, PreConcentrationResult> PreConcentration(int targetLevel, int flow,
                                                                      IEnumerable<ReportPoint> reportPoints)
        {
            var aimForConfig = new AimForConfiguration();

            var preConcentrationCalculations = new PreConcentrationCalculations(targetLevel, flow, aimForConfig, _logger);

            // Throws ArgumentException when fewer than five report points have names containing
            // "PreConc".
            var volumeandPreConcentrationResult =
                preConcentrationCalculations.CalculateFirstVolumeFromPreConcentration(
                    GetPreConcentrationReportPoints(reportPoints));

            var firstVol = volumeandPreConcentrationResult.Item1;
            var preConcResult = volumeandPreConcentrationResult.Item2;

            // A failed evaluation leaves the singleton alone, so a volume and flag from an earlier
            // successful run stay in place.
            if (preConcResult != PreConcentrationResult.Successful)
            {
                return new ValueTuple<string, PreConcentrationResult>(_logPreConcEventDictionary[preConcResult],
                                                                 preConcResult);
            }

            // For example, a first volume of 12 gives the message "LogEvent 98 -pv12".
            _preConcentrationInfo.VolumeFromPreConcentration = firstVol;
            _preConcentrationInfo.UsePreConcentration = true;
            return new ValueTuple<string, PreConcentrationResult>(
                _logPreConcEventDictionary[preConcResult] + firstVol.ToString(CultureInfo.InvariantCulture),
                preConcResult);
        }

        // <summary>
        // Reportpoints in list must have the same number of decimals.
        // </summary>
        private List<AimForReportPoint> GetPreConcentrationReportPoints(IEnumerable<ReportPoint> reportPoints)
        {
            var result = new List<AimForReportPoint>();
            // Selection is a case-sensitive substring match on the name, and the input order is
            // kept; the evaluation depends on that order, since it reads the first two points and
            // the first and last ones.
            result.AddRange(
                reportPoints.Where(r => r.Name.Contains(MdlPreConcentrationReportPointNames))
                    .Select(reportPoint => new AimForReportPoint(reportPoint)));
            return result;
        }

        private AimForReportPoint GetLastPulseReportPoint(IEnumerable<ReportPoint> reportPoints)
        {
            // Picks the most recent Pulse report point; Enumerable.Last throws
            // InvalidOperationException when no name contains "Pulse".
            return new AimForReportPoint(reportPoints.Last(r => r.Name.Contains(MdlPulseReportPointNames)));
        }

        private AimForReportPoint GetBaselineReportPoint(IEnumerable<ReportPoint> reportPoints, string baselineReportPointName)
        {
            // Returns the first report point whose name contains the given name, or null when
            // there is none.
            var baseRp = reportPoints.FirstOrDefault(r => r.Name.Contains(baselineReportPointName));
            if (baseRp != null)
            {
                return new AimForReportPoint(baseRp);
            }
            return null;
        }

        private string InjectVolumeCommand(
            string inject, string samplePosition, int volume, int flowRate, int injectNumber, string extraReportPoint)
        {

            // Contact time is 60 × volume / flowRate, rounded; for example, volume 25 at flow 10
            // gives 150.
            var injecitonTime = (int)(Math.Round((60 * volume) / (double)flowRate));
            var oneFlow = "INJECTIONDATA ContactTime " + injecitonTime;
            oneFlow += Environment.NewLine;
            oneFlow += "INJECTIONDATA DissTime 0";
            oneFlow += Environment.NewLine;
            oneFlow += "INJECTTYPE LIGAND";
            oneFlow += Environment.NewLine;
            // extraReportPoint is inserted as-is before RPOFSVOL, so a non-empty value must end
            // with its own newline, as ReferenceReportPointCommand does.
            oneFlow += inject + " " + samplePosition + " " + volume + " " + flowRate;
            oneFlow += Environment.NewLine;
            oneFlow += extraReportPoint;
            oneFlow += "RPOFSVOL " + volume + " " + flowRate;
            oneFlow += Environment.NewLine;
            // The report point is named "Pulse" plus the number, which is the substring
            // GetLastPulseReportPoint searches for on the next round.
            oneFlow += "20 " + "RPOINT" + " " + "Pulse" + injectNumber;
            oneFlow += Environment.NewLine;
            oneFlow += "RPWAIT";
            return oneFlow;
        }

        public static string ReferenceReportPointCommand()
        {
            // Produces "-10 RPOINT BeforeLigand" followed by a newline; it is added only to the
            // first pulse's command.
            return "-10 RPOINT" + " " + ReferenceReportPointName + Environment.NewLine;
        }

        public static string ReferenceReportPointName
        {
            get { return "BeforeLigand"; }
        }

        private string InjectFirstVolumeCommand(string samplePosition, int volume, int flowRate)
        {
            // The first pulse uses the prep inject keyword and pulse number 1, and also records
            // the reference report point.
            return InjectVolumeCommand(MdlAimForInjPulsePrep, samplePosition, volume, flowRate, 1,
                                       ReferenceReportPointCommand());
        }

        private string InjectVolumeCommand(string samplePosition, int volume, int flowRate, int pulseNumber)
        {
            // Later pulses take their number from the calculator's PulseCount, which has already
            // been increased for this pulse, so the second pulse is numbered 2.
            return InjectVolumeCommand(MdlAimForInjPulse, samplePosition, volume, flowRate, pulseNumber, string.Empty);
        }

        public const string MdlPreConcentrationReportPointNames = "PreConc";
        public const string MdlPulseReportPointNames = "Pulse";

        public const string MdlAimForInjPulsePrep = "* InjPulsePrep";
        public const string MdlAimForInjPulse = "* InjPulse";

        private readonly Dictionary<AimForReadyReasons, string> _logEventDictionary;
        private readonly Dictionary<PreConcentrationResult, string> _logPreConcEventDictionary;

        // <summary>
        // Calculates pulse volume to get the ligand to aim for to target level. 
        // Will always read out from the first report point.
        // If no preconcentration is used, calculations will be made with the calculated first volume.
        // </summary>
        // <returns>logMessage and volume</returns>
        public ValueTuple<string, AimForReadyReasons> FirstPulseAimForTargetLevel(string samplePosition, int targetLevel, int flow,
                                                                         int initialVolume,
                                                                         int firstLigandVolumeOverfill,
                                                                         int ligandVolumeOverfill)
        {
            // Only the overfill values are passed in; every other setting comes from
            // AimForConfiguration's own defaults.
            var aimForConfig = new AimForConfiguration(firstLigandVolumeOverfill, ligandVolumeOverfill);

            // initialVolume becomes the calculator's remaining ligand volume, and the calculator
            // subtracts each pulse plus its overfill from it.
            _pulseCalculator = new LigandPulseCalculations(targetLevel, initialVolume, aimForConfig,
                                                           _logger);

            return InjectFirstPulse(samplePosition, flow, _pulseCalculator);
        }

        // <summary>
        // Calculates pulse volume to get the ligand to aim for to target level. 
        // </summary>
        // <returns>logMessage and volume</returns>
        public ValueTuple<string, AimForReadyReasons> PulseAimForTargetLevel(string samplePosition, int flow,
                                                                         IEnumerable<ReportPoint> reportPoints,
                                                                         string baselineReportPointName)
        {
            // Materialized once, because the list is searched twice: for the baseline and for the
            // last pulse.
            var reportPointList = reportPoints.ToList();
            // Only the first call sets the baseline; after that, SetBaselineResponse ignores new
            // values.
            _pulseCalculator.SetBaselineResponse(GetBaselineReportPoint(reportPointList, baselineReportPointName).AbsoluteResponse);
            var volumeandPreConcentrationResult = _pulseCalculator.HandleLigandPulse(GetLastPulseReportPoint(reportPointList));
            var volume = volumeandPreConcentrationResult.Item1;
            var reason = volumeandPreConcentrationResult.Item2;

            // When a stop reason comes back, the log-event text is returned in place of an inject
            // command.
            if (reason != AimForReadyReasons.None)
            {
                return new ValueTuple<string, AimForReadyReasons>(_logEventDictionary[reason], reason);
            }
            return new ValueTuple<string, AimForReadyReasons>(InjectVolumeCommand(samplePosition, volume, flow, _pulseCalculator.PulseCount), reason);
        }

        private ValueTuple<string, AimForReadyReasons> InjectFirstPulse(string samplePosition, int flowRate,
                                                                       LigandPulseCalculations calculator)
        {
            int volume;
            AimForReadyReasons reason;

            // -1 marks "no pre-concentration"; HandleFirstLigandPulse treats any value that is not
            // positive as absent.
            int firstVolumeFromPreConcentration = -1;
            if (_preConcentrationInfo.UsePreConcentration)
            {
                firstVolumeFromPreConcentration = _preConcentrationInfo.VolumeFromPreConcentration;
            }

            var volumeandPreConcentrationResult = calculator.HandleFirstLigandPulse(firstVolumeFromPreConcentration);

            volume = volumeandPreConcentrationResult.Item1;
            reason = volumeandPreConcentrationResult.Item2;

            // Cleared right after use, so a later first pulse without a new successful
            // PreConcentration falls back to the default volume.
            _preConcentrationInfo.UsePreConcentration = false;

            // HandleFirstLigandPulse always reports None, so the first pulse always yields an
            // inject command.
            return new ValueTuple<string, AimForReadyReasons>(InjectFirstVolumeCommand(samplePosition, volume, flowRate), reason);
        }
    }

    // <summary>
    // Calculates pulse volume to get the ligand to aim for to target level.
    // </summary>
    public class LigandPulseCalculations
    {
        /// <summary>
        /// NaN until SetBaselineResponse runs; SetBaselineResponse uses NaN to tell whether the
        /// baseline has been set.
        /// </summary>
        private double _baselineResponse;
        public int PulseCount { get; private set; }
        private readonly double _targetLevel;
        /// <summary>
        /// The response recorded after the previous pulse; the next volume estimate measures the
        /// response gain from it.
        /// </summary>
        private double _lastResponse;
        private int _lastVolume;
        /// <summary>
        /// Ligand still in the dispenser; each pulse subtracts its volume plus its overfill.
        /// </summary>
        private int _remainingLigandVolume;
        private readonly AimForConfiguration _configuration;
        private readonly ILogger _logger;

        public LigandPulseCalculations(double targetLevel, int remainingVolume, AimForConfiguration configuration, ILogger logger)
        {
            _targetLevel = targetLevel;
            _baselineResponse = double.NaN;
            _remainingLigandVolume = remainingVolume;
            // Starts as NaN too; the first pulse stores NaN again, and SetBaselineResponse then
            // replaces it with the baseline, so the second pulse measures its gain from the
            // baseline.
            _lastResponse = _baselineResponse;
            _configuration = configuration;
            _logger = logger;
        }

        // <summary>
        // Uses preconcentration volume if it is greater than 0.
        // </summary>
        public ValueTuple<int, AimForReadyReasons> HandleFirstLigandPulse(int preConcentrationVolume)
        {

            // Without a positive pre-concentration volume, the first pulse asks for 1, which
            // LimitVolumeAndPrepeareForNextPulse then raises to at least MinPulseVolume.
            int volume = 1;
            if (preConcentrationVolume > 0)
            {
                volume = preConcentrationVolume;
            }
            Log("Start first pulse with " + volume.ToString(CultureInfo.CurrentCulture) + " ul when no pre concentration exist");

            // The first pulse is charged FirstPulseOverfillVolume, while later pulses use
            // PulseOverfillVolume.
            return new ValueTuple<int, AimForReadyReasons>(LimitVolumeAndPrepeareForNextPulse(volume, _baselineResponse, _configuration.FirstPulseOverfillVolume),
                                      AimForReadyReasons.None);
        }

        // <summary>
        // Sets the baseline response of the flowcell.
        // </summary>
        // <returns>Nothing</returns>
        public void SetBaselineResponse(double response)
        {
            // Later calls are ignored, so the baseline stays fixed for the whole run.
            if (!double.IsNaN(_baselineResponse))
            {
                return;
            }
            _baselineResponse = response;

            _lastResponse = _baselineResponse;
        }

        public ValueTuple<int, AimForReadyReasons> HandleLigandPulse(AimForReportPoint reportPoint)
        {
            Log("PulseCount=" + PulseCount);
            // The checks run in a fixed order (pulse limit, target reached, response decrease,
            // ligand left), and the first one that holds sets the reported reason.
            if (TooManyPulses)
            {
                Log("MaxPulseCount=" + _configuration.MaxPulseCount);
                Log("Maximum number of pulses reached, Ready");
                return new ValueTuple<int, AimForReadyReasons>(0, AimForReadyReasons.MaxNoPulses);
            }
            if (TargetLevelReached(reportPoint))
            {
                Log("rp.AbsResp=" + ToString(reportPoint.AbsoluteResponse) + "  Baseline=" + ToString(_baselineResponse));
                Log("AcceptedTargetLevelDiff=" + ToString(_configuration.AcceptedTargetLevelDifference) + " TargetLevel=" + ToString(_targetLevel));
                Log("Reached target level, Ready");
                return new ValueTuple<int, AimForReadyReasons>(0, AimForReadyReasons.TargetLevelReached);
            }
            if (ResponseDecrease(reportPoint))
            {
                Log("rp.AbsResp=" + ToString(reportPoint.AbsoluteResponse) + "  LastResponse=" + ToString(_lastResponse));
                Log("Last pulse gave a response decrease, Ready");
                return new ValueTuple<int, AimForReadyReasons>(0, AimForReadyReasons.ResponseDecrease);
            }
            if (IsRemainingVolumeTooSmall)
            {
                Log("RemainingLigandVol=" + _remainingLigandVolume);
                Log("Dispenser syringe is empty, Ready");
                return new ValueTuple<int, AimForReadyReasons>(0, AimForReadyReasons.OutOfLigand);
            }
            double lastRespInc = reportPoint.AbsoluteResponse - _lastResponse;
            double currentRespInc = reportPoint.AbsoluteResponse - _baselineResponse;
            Log("rp.AbsResp=" + ToString(reportPoint.AbsoluteResponse) + "  LastResponse=" + ToString(_lastResponse) + "   Baseline=" + ToString(_baselineResponse));
            Log("LastResponseIncrease=" + ToString(lastRespInc) + "   CurrentResponseIncrease=" + ToString(currentRespInc) + "   TargetLevel=" + ToString(_targetLevel) + "   LastVolume=" + _lastVolume + "  SafetyFactor=" + ToString(_configuration.SafetyFactor));

            // This is the remaining response needed divided by the gain of the last pulse.
            // Example: target 1000, baseline 100, last response 100, current 400, last volume 10.
            // Then lastRespInc is 300, currentRespInc is 300 and the ratio is 700 / 300 ≈ 2.33.
            var responseIncreasePerMicroliter = (_targetLevel - currentRespInc) / lastRespInc;

            // Continuing the example with SafetyFactor 0.9: 0.9 × 10 × 2.33 ≈ 21. With
            // MaxPulseVolumeIncreaseFactor 2 the cap is 20, so 20 is used.
            var nextVolume = (int)Math.Round(_configuration.SafetyFactor * _lastVolume * responseIncreasePerMicroliter);
            Log("NextVolume=" + nextVolume);
            if (IsVolumeOutsideLimits(nextVolume))
            {
                Log("NextVol too high, adjusted with MaxPulseVolIncFactor");
                nextVolume = MaxAllowedVolume;
                Log("NextVolume adjusted=" + nextVolume);
            }
            // The current absolute response becomes the last response for the next call.
            return new ValueTuple<int, AimForReadyReasons>(
                LimitVolumeAndPrepeareForNextPulse(nextVolume, reportPoint.AbsoluteResponse, _configuration.PulseOverfillVolume), AimForReadyReasons.None);

        }

        /// <summary>
        /// Formats numbers for the log messages in the current culture.
        /// </summary>
        public static string ToString(double value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }

        private void Log(string message)
        {
            _logger.Info(message);
        }

        private bool TargetLevelReached(AimForReportPoint reportPoint)
        {
            // The accepted difference lowers the threshold; for example, with baseline 100, target
            // 1000 and difference 50, a response of 1050 or more counts as reached.
            return (reportPoint.AbsoluteResponse - _baselineResponse + _configuration.AcceptedTargetLevelDifference) >= _targetLevel;
        }

        private bool TooManyPulses
        {
            get
            {
                // The first pulse is counted too, so MaxPulseCount limits every pulse, the first
                // included.
                return (PulseCount >= _configuration.MaxPulseCount);
            }
        }

        private bool ResponseDecrease(AimForReportPoint reportPoint)
        {
            // A decrease counts only once at least one pulse has been made.
            return (reportPoint.AbsoluteResponse - _lastResponse) < 0 && PulseCount > 0;
        }

        private bool IsRemainingVolumeTooSmall
        {
            get
            {
                // Ligand is enough only if it covers the smallest pulse plus its overfill.
                return (_remainingLigandVolume < _configuration.MinPulseVolume + _configuration.PulseOverfillVolume);
            }
        }

        private bool IsVolumeOutsideLimits(int volume)
        {
            return volume > MaxAllowedVolume;
        }

        private int MaxAllowedVolume
        {
            get
            {
                // Each pulse may grow at most by MaxPulseVolumeIncreaseFactor over the previous
                // one, rounded.
                return (int)Math.Round(_lastVolume * _configuration.MaxPulseVolumeIncreaseFactor);
            }
        }

        private int LimitVolumeAndPrepeareForNextPulse(int volume, double currentResponse, int pulseOverfillVolume)
        {
            // The volume is clamped to [MinPulseVolume, MaxPulseVolume] first and then to the
            // remaining ligand minus overfill. That second limit applies last, so it can push the
            // result below MinPulseVolume.
            volume = Math.Max(_configuration.MinPulseVolume, Math.Min(_configuration.MaxPulseVolume, volume));
            volume = Math.Min(volume, _remainingLigandVolume - pulseOverfillVolume);
            Log("Adjusted Volume=" + volume);
            // This bookkeeping is the only place PulseCount, _lastVolume and _lastResponse change;
            // every returned volume passes through it.
            _remainingLigandVolume = _remainingLigandVolume - volume - pulseOverfillVolume;
            PulseCount++;
            _lastVolume = volume;
            _lastResponse = currentResponse;
            Log("RemainingLigandVolume=" + _remainingLigandVolume + "   PulseCount=" + PulseCount);
            Log("LastResponse=" + ToString(_lastResponse));
            return volume;
        }
    }

    // <summary>
    // Calculates volume, number of repetitions and report point for settle period required for ligand immobilization method step.
    // </summary>
    public class PreConcentrationCalculations
    {
        public static double PreConcentrationFlowRate;

        private readonly double _targetLevel;
        private readonly double _flowRate;
        private readonly AimForConfiguration _configuration;
        private readonly ILogger _logger;

        public PreConcentrationCalculations(int targetLevel, double flowRate, AimForConfiguration configuration, ILogger logger)
        {
            _targetLevel = targetLevel;
            _flowRate = flowRate;
            _configuration = configuration;
            _logger = logger;
        }

        public ValueTuple<int, PreConcentrationResult> CalculateFirstVolumeFromPreConcentration(List<AimForReportPoint> reportPoints)
        {
            Log("--Preconcentration Evaluation--");
            // Fewer than five points throws, because the later steps read the first two points and
            // the last one and search the points in between.
            if (reportPoints.Count <= 4)
                throw new ArgumentException("There need to be at least 5 report points in immobilization pre-concentration ");

            var firstVol = 0;
            // Too fast when half the rise between the first two points is above the target; for
            // example, target 200 and a rise of 500 gives 250 > 200. Volume 0 is returned, not
            // clamped.
            if (IsBindingLevelTooFast(reportPoints))
            {
                Log("Binding too fast");
                return new ValueTuple<int, PreConcentrationResult>(firstVol, PreConcentrationResult.TooFast);
            }

            var preConcResult = PreConcentrationResult.Successful;

            // Enough when the total rise from first to last point is strictly greater than the
            // target.
            if (IsLevelEnough(reportPoints.First(), reportPoints.Last()))
            {
                firstVol = CalculateFirstVolume(reportPoints);
            }
            else
            {
                // Target level NOT enough. Will not reach in the first 5 report points c:a 20 sec
                int extraTimeNeeded = CalculateExtraTimeNeeded(reportPoints.First(), reportPoints.Last());
                // Target not reached within the points: the code estimates whether continued
                // contact could still reach it.
                var responseIncrease = reportPoints.Last().AbsoluteResponse - reportPoints.First().AbsoluteResponse;
                var contactTimeNeededUntilTargetLevelReached =
                    ((reportPoints.Last().Time - reportPoints.First().Time) + extraTimeNeeded);

                // Example: target 1000, rise 600, MinTargetLevelFactor 0.5, elapsed 20 s and extra
                // time 30 s. Contact time is 50 s, which is allowed if MaxLigandContactTime is 50
                // or more. At flow 10 and SafetyFactor 1.1, the first volume is round(50 × 10 / 60
                // × 1.1) = 9.
                if (responseIncrease >= _configuration.MinTargetLevelFactor * _targetLevel &&
                    contactTimeNeededUntilTargetLevelReached <= MaxLigandContactTime)
                {
                    Log("It is likely that it is possible to reach the target level");

                    // Formula to calculate first volume when target level is not enough = the time from first contact to the one that is free to use + the extra time) * flow / 60 
                    firstVol = (int)Math.Round((extraTimeNeeded + (reportPoints.Last().Time - reportPoints.First().Time)) * _flowRate / 60 * _configuration.SafetyFactor);
                }
                else
                {
                    Log("Binding too slow");
                    preConcResult = PreConcentrationResult.TooSlow;
                }
            }

            Log("FirstVol=" + firstVol);

            // Clamped to [1, MaxPulseVolume]; the TooSlow case, which leaves firstVol at 0,
            // therefore returns 1 together with TooSlow.
            var firstVolAdjusted = Math.Max(1, Math.Min(firstVol, _configuration.MaxPulseVolume));

            Log("Adjusted FirstVol=" + firstVolAdjusted);


            return new ValueTuple<int, PreConcentrationResult>(firstVolAdjusted, preConcResult);
        }

        private void Log(string message)
        {
            _logger.Info(message);
        }

        private bool IsLevelEnough(AimForReportPoint lowReportPoint, AimForReportPoint highReportPoint)
        {
            // Measures the rise from the low point to the high point against the target, with a
            // strict comparison.
            return (highReportPoint.AbsoluteResponse - lowReportPoint.AbsoluteResponse) > _targetLevel;
        }

        private bool IsBindingLevelTooFast(List<AimForReportPoint> reportPoints)
        {
            // Only the first two points are compared; the rise between them is halved before it is
            // checked against the target.
            return (reportPoints[1].AbsoluteResponse - reportPoints[0].AbsoluteResponse) / 2.0 > _targetLevel;
        }

        // <summary>
        // Uses a calculation from last response points to calculate volume
        // - will go to the third last point since there are 6 non zero values
        // In fourth place if target level reached during PreConc
        // Example:  If reportpoint 4 is the first greater than target level:
        // --- 0 ---- 1 ----- 2 ---- 3 ---- 4>targetlevel ----(5)--- only one decimal in report_point 0 - 4
        // --- time0 - time3 * flow / 60 * 1.1  (-> 5)
        // Target level reached after 3rd RPoint (not 4th) -- take time from RPoint1 to RPoint 3 to calculate FirstVol
        // 
        // Otherwise second last point
        // Example:  If reportpoint 4 is NOT the first greater than target level:
        // --- 0 ---  1 ---- 2 ---- 3 ---- (4)--(5 reached)---- less decimal in report_point 0 - 4
        // --- time1 - time3  / 2 * flow / 60 * 5
        // Target level reached after 2nd RPoint -- take time from RPoint1 to RPoint 2/1 to calculate FirstVol
        // </summary>
        // <returns>The volume calculated</returns>
        private int CalculateFirstVolume(List<AimForReportPoint> reportPoints)
        {
            AimForReportPoint firstPoint = reportPoints.First();

            // First RPoint is enough (=target level reached during first RPoint)
            if (IsLevelEnough(firstPoint, reportPoints[1]))
            {
                // If the target is already crossed by the second point, the time between the first
                // two points is halved.
                Log("Target level reached during PreConc pulse");
                return CalculateVolume(firstPoint, reportPoints[1], 2);
            }



            // Target level is not reached during the first 5 points
            // - remove the last point in list
            for (var i = 2; i < reportPoints.Count - 1; i++)
            {
                // The last point is excluded from the search; the volume uses the time up to the
                // point just before the first crossing. For times 0, 4, 8, 12, 16 with the
                // crossing at index 3, time 8 is used.
                if (IsLevelEnough(firstPoint, reportPoints[i]))
                {
                    string point = i.ToString(CultureInfo.InvariantCulture);
                    Log("Target level reached between RPoint 1 and " + point);
                    return CalculateVolume(firstPoint, reportPoints[(i - 1)], 1);
                }
            }

            // Default
            return CalculateVolume(firstPoint, reportPoints[reportPoints.Count - 2], 1);
        }

        private int CalculateVolume(AimForReportPoint firstReportPoint, AimForReportPoint secondReportPoint, double divideWith)
        {
            // Example: times 0 and 8, divisor 1, flow 30, SafetyFactor 1.1 gives 8 × 30 / 60 × 1.1
            // = 4.4, rounded to 4.
            return (int)Math.Round((secondReportPoint.Time - firstReportPoint.Time) / divideWith * _flowRate / 60.0 * _configuration.SafetyFactor);
        }

        private int MaxLigandContactTime
        {
            get
            {
                // The time the largest ligand volume lasts at this flow; for example, 100 at flow
                // 10 gives 600.
                return (int)Math.Round(_configuration.MaxLigandVolume / _flowRate * 60.0);
            }
        }

        // <summary>
        // Uses a quite safe calculation. Will add the time from first point to the last point when the target level are reached.
        // </summary>
        // <returns>Extra time needed to reach target level</returns>
        private int CalculateExtraTimeNeeded(AimForReportPoint firstReportPoint, AimForReportPoint lastReportPoint)
        {
            // A slope that is not positive returns twice the maximum contact time, so the caller's
            // contact-time check fails and reports TooSlow when the points' times increase.
            if (lastReportPoint.Slope <= 0)
            {
                Log("Negative or zero slope at RPoint 5 -> will never reach Target Level");
                return MaxLigandContactTime * 2;
            }
            // Example: target 1000, rise 400, last slope 20 gives round(600 / 20) = 30 extra
            // seconds.
            double responseIncreaseAfterReport = (lastReportPoint.AbsoluteResponse - firstReportPoint.AbsoluteResponse);

            // Target level NOT enough. Will not reach in the first 5 report points c:a 20 sec
            var extraTimeNeeded = (int)Math.Round((_targetLevel - responseIncreaseAfterReport) / lastReportPoint.Slope);
            Log("Target level is not reached during PreConc pulse -- Extra time needed=" + extraTimeNeeded);

            return extraTimeNeeded;
        }
    }

    /// <summary>
    /// Process-wide holder that carries a successful pre-concentration volume over to the next
    /// first pulse; the private constructor allows only the one Instance.
    /// </summary>
    public sealed class PreConcentrationInfo
    {
        /// <summary>
        /// Meaningful only while UsePreConcentration is true.
        /// </summary>
        public int VolumeFromPreConcentration;
        public bool UsePreConcentration;

        PreConcentrationInfo()
        {
            UsePreConcentration = false;
        }

        /// <summary>
        /// Created once when the type is initialized, with UsePreConcentration false.
        /// </summary>
        public static PreConcentrationInfo Instance { get; } = new PreConcentrationInfo();
    }
}
