using System.Collections.Generic;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Immobilization.Models.AimFor;
using Solrato.Platform20.Control.Interfaces.Immobilization;
using Xunit;

namespace Solrato.Tests.Immobilization
{
    /// <summary>
    /// Aim for ligand level: after a first pulse the next pulse volume is worked out from the
    /// response gained, until the target level, the pulse limit, a response drop or the end of
    /// the ligand stops it.
    /// </summary>
    public class AimForPulseTests
    {
        private sealed class Logger : ILogger
        {
            public readonly List<object> Lines = new List<object>();
            public bool IsDebugEnabled => true;
            public bool IsInfoEnabled => true;
            public bool IsWarnEnabled => true;
            public bool IsErrorEnabled => true;
            public bool IsFatalEnabled => true;
            public void Debug(object message) => Lines.Add(message);
            public void Info(object message) => Lines.Add(message);
            public void Warn(object message) => Lines.Add(message);
            public void Error(object message) => Lines.Add(message);
            public void Fatal(object message) => Lines.Add(message);
        }

        private static LigandPulseCalculations StartAfterFirstPulse(int maxPulseCount, int ligandVolume)
        {
            // Target 1000 RU, first pulse 20 ul from the pre-concentration, baseline 100 RU.
            var configuration = new AimForConfiguration(0, 2.0, maxPulseCount, 1, 100, 0, 0.9, 0);
            var pulses = new LigandPulseCalculations(1000, ligandVolume, configuration, new Logger());
            Assert.Equal((20, AimForReadyReasons.None), pulses.HandleFirstLigandPulse(20));
            pulses.SetBaselineResponse(100);
            return pulses;
        }

        [Fact]
        public void NextPulseIsScaledByTheResponseGainedUntilTheTargetIsReached()
        {
            var pulses = StartAfterFirstPulse(20, 200);

            // 400 RU gained with 20 ul, 600 RU missing: round(0.9 * 20 * 600 / 400) = 27 ul.
            Assert.Equal((27, AimForReadyReasons.None), pulses.HandleLigandPulse(new AimForReportPoint("Pulse", 60, 500, 0)));
            Assert.Equal((0, AimForReadyReasons.TargetLevelReached), pulses.HandleLigandPulse(new AimForReportPoint("Pulse", 120, 1120, 0)));
            Assert.Equal(2, pulses.PulseCount);
        }

        [Theory]
        [InlineData(1, 200, 500, AimForReadyReasons.MaxNoPulses)]
        [InlineData(20, 200, 50, AimForReadyReasons.ResponseDecrease)]
        [InlineData(20, 20, 500, AimForReadyReasons.OutOfLigand)]
        public void PulsingStops(int maxPulseCount, int ligandVolume, double response, AimForReadyReasons reason)
        {
            var pulses = StartAfterFirstPulse(maxPulseCount, ligandVolume);

            Assert.Equal((0, reason), pulses.HandleLigandPulse(new AimForReportPoint("Pulse", 60, response, 0)));
        }
    }
}
