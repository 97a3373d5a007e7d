using System.Linq;
using System.Xml.Linq;
using Solrato.Platform20.Common.Import.Parsers;
using Solrato.Platform20.Common.Import.TimeCorrections;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Processor
{
    /// <summary>
    /// Class to hande implicit logic related to transforming objects read from from .blr files.
    /// </summary>
    internal static class BlrFileProcessor
    {
        /// <summary>
        /// Perform conversion of spec-reader objects to import-reader objects to make them compatible with standard import logic.
        /// </summary>
        /// <param name="applicationData">Data read out from the application data path inside the storage.</param>
        /// <param name="fallbackProvider"><see cref="IFallbackProvider"/>.</param>
        public static void Process(Run run, ApplicationData applicationData, IFallbackProvider fallbackProvider)
        {
            // The environment keyword must hold one XML element; a null or malformed value makes
            // the parse throw.
            run.EnvironmentKeyWord = AppendEnvironmentKeywords(run.EnvironmentKeyWord, applicationData.Detection);

            foreach (var cycle in run.Cycles)
            {
                // Curve times are corrected before injections are created, so injection records
                // use the corrected timing.
                ApplyTimeCorrection(cycle.Curves);

                InjectionCreator.Create(cycle, applicationData.GetApplicationDataValues(cycle), fallbackProvider);

                // Runs after the injections have been created, since it numbers them.
                AssignUniqueInjectionIndex(cycle.Curves);
            }

            // Fallback dissociation times are set only after all cycles are done, because they use
            // average event times from every cycle.
            fallbackProvider.AssignFallbackDissociationTimesUsingAverageEventTimes(run.Cycles);

            AssignInjectionsWithSameSolutionSameControlType(run);
        }

        private static string AppendEnvironmentKeywords(string value, string detection)
        {
            // The keyword master element cannot contain multiple XML root elements. Hence, first we need to parse the incoming string to remove
            // XML processing instructions.
            var environmentKeyWordsXml = XElement.Parse(value);

            var blrImportElement = new XElement("BlrImport",
                                                new XElement("Version", BlrFileImportVersion.Version));

            if (!string.IsNullOrEmpty(detection))
            {
                blrImportElement.Add(new XElement("Detection", detection));
            }

            environmentKeyWordsXml.Add(blrImportElement);

            return environmentKeyWordsXml.ToString();
        }

        private static void ApplyTimeCorrection(System.Collections.Generic.IEnumerable<Curve> curves)
        {
            foreach (var curve in curves)
            {
                ApplyTimeCorrection(curve);
            }
        }

        private static void ApplyTimeCorrection(Curve curve)
        {
            var correctedCurveTimes = TimeCorrector.PerformCorrection(curve.ToCorrector());

            correctedCurveTimes.CopyTo(curve);
        }

        private static void AssignInjectionsWithSameSolutionSameControlType(Run run)
        {
            // There can be multiple injects with the same solution in different types,
            // to handle this case we should always prioritize the ControlType value that
            // is not "None" because with such value Assi and other post analysis would be restricted.
            var injectionsWithSameSolutionGroups = run.Cycles.SelectMany(cy => cy.Curves)
                                                      .SelectMany(c => c.InjectDataCollection)
                                                      .Where(i => i.InjectType.HasControlType())
                                                      .GroupBy(i => i.Solution);

            foreach (var injectDatas in injectionsWithSameSolutionGroups)
            {
                // A solution used with more than one control type other than "None" across the run
                // gets no control type at all.
                var controlTypes = injectDatas.Select(i => i.ControlType).Where(ct => ct != ControlType.None).Distinct().ToList();

                var controlType = controlTypes.Count == 1 ? controlTypes[0] : ControlType.None;

                foreach (var injectData in injectDatas)
                {
                    injectData.ControlType = controlType;
                }
            }
        }

        private static void AssignUniqueInjectionIndex(System.Collections.Generic.IEnumerable<Curve> curves)
        {
            foreach (var curve in curves)
            {
                AssignUniqueInjectionIndex(curve.InjectDataCollection);
            }
        }

        private static void AssignUniqueInjectionIndex(System.Collections.Generic.ICollection<InjectData> injectDataCollection)
        {
            // Only a collection in which every injection has the default type and index 1 is
            // renumbered; any other index pattern is kept as it was read.
            if (System.Linq.Enumerable.Any(injectDataCollection, i => i.InjectType != default(InjectionType) || i.Index != 1))
            {
                return;
            }

            // Indices follow the order of the collection: 1, 2, 3 and so on.
            for (var i = 1; i <= injectDataCollection.Count; i++)
            {
                injectDataCollection.ElementAt(i - 1).Index = i;
            }
        }
    }
}
