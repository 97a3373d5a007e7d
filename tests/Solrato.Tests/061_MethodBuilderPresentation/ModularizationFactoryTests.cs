/*
 * Licenses only the calibration method builder feature and checks what the modularization factory
 * still offers. Assay steps tied to other features drop out, while Calibration and Analysis
 * remain. Of the given command types, Dual is filtered out and Analyte and Wash keep their input
 * order.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation;
using Xunit;

namespace Solrato.Tests.MethodBuilderPresentation
{
    public class ModularizationFactoryTests
    {
        [Fact]
        public void MethodBuilderOffersOnlyLicensedFeatureStepsAndCommands()
        {
            var licensed = new Feature[] { new MethodBuilderFeature(MethodBuilderFeatureValue.Calibration) };
            var factory = new ModularizationFactory(new FeatureManager(licensed, null));

            var steps = factory.AvailableAssayStepsInMethodBuilder(Enum.GetValues(typeof(AssayStepType)).Cast<AssayStepType>());
            var commands = factory.AvailableCommandTypesInMethodBuilder(new[] { CommandType.Analyte, CommandType.Dual, CommandType.Wash });

            Assert.Contains(AssayStepType.Calibration, steps);
            Assert.Contains(AssayStepType.Analysis, steps);
            Assert.DoesNotContain(AssayStepType.RmaxControl, steps);
            Assert.DoesNotContain(AssayStepType.ChannelNormalization, steps);
            // Array equality also compares order, so the filtered list must keep the order of its
            // input.
            Assert.Equal(new[] { CommandType.Analyte, CommandType.Wash }, commands.ToArray());
        }
    }
}
