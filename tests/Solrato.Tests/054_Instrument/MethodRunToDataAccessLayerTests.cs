/*
 * Checks the static conversions from method-run enumerations to database enumerations: inject
 * types, warning flags, step purposes and concentration units. Each value is compared with the
 * database member expected for it.
 */
using Solrato.Platform20.Control.InstrumentManagement;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.Metadata;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.InstrumentManagement
{
    /// <summary>
    /// A running method's injections and steps are stored in the run database through
    /// MethodRunToDataAccessLayer: values go over by name, not by number.
    /// </summary>
    public class MethodRunToDataAccessLayerTests
    {
        /// <summary>
        /// Analyte and Dual have database members of the same name; Poly and IaEWash have none and
        /// must become None.
        /// </summary>
        [Theory]
        [InlineData(MethodRunInjectType.Analyte, InjectionType.Analyte)]
        [InlineData(MethodRunInjectType.Dual, InjectionType.Dual)]
        [InlineData(MethodRunInjectType.Poly, InjectionType.None)]
        [InlineData(MethodRunInjectType.IaEWash, InjectionType.None)]
        public void InjectTypeIsStoredUnderItsOwnNameOrAsNone(MethodRunInjectType injectType, InjectionType stored)
        {
            Assert.Equal(stored, MethodRunToDataAccessLayer.ConvertInjectType(injectType));
        }

        [Fact]
        public void WarningFlagsAreStoredBitByBit()
        {
            // UnstableTemp is bit 4 in the method run but bit 3 in the database.
            var stored = MethodRunToDataAccessLayer.ConvertWarningType(MethodRunWarnings.AirInCycle | MethodRunWarnings.UnstableTemp);

            // A numeric cast would carry bit 4 across unchanged, not bit 3, so this equality holds
            // only if each flag is mapped on its own.
            Assert.Equal(WarningType.AirInCycle | WarningType.UnstableTemp, stored);
        }

        [Fact]
        public void StepPurposeAndConcentrationUnitKeepTheirMeaning()
        {
            Assert.Equal(StepPurposeType.Immobilization, MethodRunToDataAccessLayer.ConvertStepPurposeType(MethodRunStepPurpose.Immobilization));
            Assert.Equal(ConcentrationUnitType.Percent, MethodRunToDataAccessLayer.ConvertConcentrationUnitType(MethodRunConcentrationUnit.Percent));
            // cells_per_ml has no database unit, so it falls back to None.
            Assert.Equal(ConcentrationUnitType.None, MethodRunToDataAccessLayer.ConvertConcentrationUnitType(MethodRunConcentrationUnit.cells_per_ml));
        }
    }
}
