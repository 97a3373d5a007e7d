/*
 * Builds the mdl generator for 8K instruments. It pairs a main generator, which writes the header
 * and cycle framing, with one generator per command type, and hands each GenerateMdl call to the
 * result. Each configured command generator gets a configuration that combines the instrument's
 * settings for that command with the shared S-position configuration. The whole set is built once
 * in the constructor, so later calls reuse the same generators.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Mdl;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    /// <summary>
    /// Generator for 8K mdls.
    /// </summary>
    public class Solrato8KMdlGenerator : IMdlGenerator
    {
        #region Construction and Destruction

        /// <summary>
        /// The configuration's properties are read while the generators are built, so a null
        /// configuration fails here with a NullReferenceException.
        /// </summary>
        public Solrato8KMdlGenerator(IMdlMainGenerator mainGenerator, IInstrumentCommandConfiguration configuration)
        {
            // AnalyteCommandMdlGenerator serves both AnalyteCommand and GeneralCommand, with the
            // labels "Analyte" and "General" telling them apart. The dual and dual part A
            // generators read the same DualCommandConfiguration. The single cycle kinetics,
            // solvent correction, wait and wash immobilization generators take no configuration.
            _generator = new MdlGenerator(mainGenerator, new MdlGenerators(
                new AnalyteCommandMdlGenerator<AnalyteCommand>(new AnalyteCommandConfiguration<AnalyteCommand>(configuration.SampleCommandConfiguration, configuration.SPositionConfiguration), "Analyte"),
                new AnalyteCommandMdlGenerator<GeneralCommand>(new AnalyteCommandConfiguration<GeneralCommand>(configuration.SampleCommandConfiguration, configuration.SPositionConfiguration), "General"),
                new AbaCommandMdlGenerator(new AbaCommandConfiguration(configuration.AbaCommandConfiguration, configuration.SPositionConfiguration)),
                new CarryOverCommandMdlGenerator(new CarryOverCommandConfiguration(configuration.CarryOverCommandConfiguration, configuration.SPositionConfiguration)),
                new CaptureCommandMdlGenerator(new CaptureCommandConfiguration(configuration.CaptureCommandConfiguration, configuration.SPositionConfiguration)),
                new DualCommandMdlGenerator(new DualCommandConfiguration(configuration.DualCommandConfiguration, configuration.SPositionConfiguration)),
                new DualPartACommandMdlGenerator(new DualPartACommandConfiguration(configuration.DualCommandConfiguration, configuration.SPositionConfiguration)),
                new EnhancementCommandMdlGenerator(new EnhancementCommandConfiguration(configuration.EnhancementCommandConfiguration, configuration.SPositionConfiguration)),
                new RegenerationCommandMdlGenerator(new RegenerationCommandConfiguration(configuration.RegenerationCommandConfiguration, configuration.SPositionConfiguration)),
                new SingleCycleKineticsCommandMdlGenerator(),
                new SolventCorrectionCommandMdlGenerator(),
                new WaitCommandMdlGenerator(),
                new WashCommandMdlGenerator(new WashCommandConfiguration(configuration.WashCommandConfiguration, configuration.SPositionConfiguration)),
                new InjectImmobilizationCommandMdlGenerator(new InjectImmobilizationCommandConfiguration(configuration.ImmobilizationCommandConfiguration, configuration.SPositionConfiguration)),
                new WashImmobilizationCommandMdlGenerator()
            ));
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Generate the mdl file.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="isPublishedMode">Whether or not the mdl file should be in published format or not.</param>
        /// <returns>The generated mdl file contents.</returns>
        public string GenerateMdl(Method method, bool isPublishedMode)
        {
            // Nothing is done beyond delegation; the method and the published flag pass unchanged
            // to the generator built in the constructor.
            return _generator.GenerateMdl(method, isPublishedMode);
        }
        #endregion

        #region Members

        /// <summary>
        /// Assigned only in the constructor and shared by every GenerateMdl call.
        /// </summary>
        private MdlGenerator _generator;

        #endregion
    }
}
