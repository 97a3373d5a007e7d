using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.Evaluation;
using Solrato.Platform20.Evaluation.MainBusiness.Models;
using Solrato.Platform20.Evaluation.Services;
using Xunit;

namespace Solrato.Tests.MainBusiness
{
    public class ShellFittingModelsTests
    {
        /// <summary>
        /// The shell names the file by its app setting, relative to the application base: a domain based on the test
        /// output reads the shipped Evaluation/app.config, as the server does beside 018's exe.
        /// </summary>
        [Fact]
        public void AutomationShell_FittingModelsFromShippedFile_HoldOneToOneAndSteadyState()
        {
            var output = Path.GetDirectoryName(typeof(ShellFittingModelsTests).Assembly.Location);
            var setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ApplicationBase = output;
            setup.ConfigurationFile = Path.Combine(output, "Evaluation", "app.config");
            // The domain is not unloaded: under Mono, unloading it while the test host ends can crash the host.
            var probe = (ShellProbe)AppDomain.CreateDomain("Shell", null, setup)
                .CreateInstanceAndUnwrap(typeof(ShellProbe).Assembly.FullName, typeof(ShellProbe).FullName);

            Assert.Equal(new[] { "OneToOne", "SteadyState" }, probe.FittingModelIdentifiers());
        }

        public sealed class ShellProbe : MarshalByRefObject
        {
            /// <summary>
            /// As the shell's evaluation factory takes them from its data manager: with the fit options and models of
            /// unlicensed features removed (each option must be there once).
            /// </summary>
            public string[] FittingModelIdentifiers()
            {
                var fileName = (string)typeof(ShellFactory).GetMethod("GetPredefinedFittingModelsFilename", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                var dataManager = new EvaluationDataManager(null, null, null, null, null, new ProgressService(), null, null, null, fileName, false, null);
                var factory = new EvaluationFactory(dataManager, null, null, null, null, ShellFactory.CreateFeatureManager(new SolratoLicense[0]), false, true,
                    null, null, null, null, null, null);
                var models = (IEnumerable<FitSettingsEntity>)typeof(EvaluationFactory)
                    .GetMethod("GetDefaultFitModelSettingsDependentOnAvailableFeatures", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(factory, null);
                return models.Select(m => m.Identifier).ToArray();
            }
        }
    }
}
