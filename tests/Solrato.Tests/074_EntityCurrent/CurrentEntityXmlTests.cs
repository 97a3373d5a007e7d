/*
 * Round-trips current-version method, evaluation and result-table entities through
 * DataContractSerializer XML. ToXml writes with PreserveObjectReferences enabled, and FromXml
 * reads with a serializer built with default settings. The tests check that EntityVersionReader
 * finds the current version number in the written markup. They also check that members declared as
 * a base type come back as their concrete types with their values: a command inside a cycle
 * template, and a formula column together with its variable table.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;
using Xunit;

namespace Solrato.Tests.EntityCurrent
{
    public class CurrentEntityXmlTests
    {
        // Written the way Common.XmlSerialization.XmlSerializer<T> writes saved methods and evaluations.
        private static string ToXml<T>(T root)
        {
            // With PreserveObjectReferences, an object reached more than once is written once with
            // an id, and later occurrences refer back to it instead of repeating it.
            var serializer = new DataContractSerializer(typeof(T), new DataContractSerializerSettings { PreserveObjectReferences = true });
            var builder = new StringBuilder();
            // The writer is disposed before the builder is read, which flushes its buffered output
            // into the builder; that is why the return comes after the using block.
            using (var writer = XmlWriter.Create(builder))
            {
                serializer.WriteObject(writer, root);
            }
            return builder.ToString();
        }

        private static T FromXml<T>(string xml)
        {
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                // The reader gets a fresh serializer for the requested root type; the settings
                // used in ToXml are not passed here.
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }

        [Fact]
        public void SavedMethod_CarriesCurrentVersion_AndReadsBack()
        {
            var command = new AnalyteCommand { Name = "Sample", ContactTime = 120, Concentration = 5.0 };
            // One AssayStep holding a cycle template with a single AnalyteCommand, stored in a
            // list typed as BaseCommand.
            var step = new AssayStep { Name = "Sample", CycleTemplate = new CycleTemplate { CommandList = new List<BaseCommand> { command } } };
            var root = new MethodBuilderEntityRoot
            {
                MethodEntity = new Method { RunningBuffer = "HBS-EP+", AssaySteps = new AssayStepCollection { StepList = new List<AssayStep> { step } } }
            };

            var xml = ToXml(root);

            // The version is read from the raw XML text before anything is deserialized, so this
            // checks what the writer put into the markup.
            Assert.Equal(VersionedMethodBuilderNamespaces.VersionNumber, EntityVersionReader.ReadEntityVersionFromXml(xml));
            var read = FromXml<MethodBuilderEntityRoot>(xml);
            // CommandList is typed as BaseCommand, so IsType confirms that the element is read
            // back as AnalyteCommand and not only as the base type.
            var readCommand = Assert.IsType<AnalyteCommand>(read.MethodEntity.AssaySteps[0].CycleTemplate.CommandList[0]);
            Assert.Equal(120, readCommand.ContactTime);
            Assert.Equal(5.0, readCommand.Concentration);
            Assert.Equal("HBS-EP+", read.MethodEntity.RunningBuffer);
        }

        [Fact]
        public void SavedEvaluation_CarriesCurrentVersion()
        {
            // An empty EvaluationEntity is enough here, because only the version written into the
            // markup is checked.
            var xml = ToXml(new EvaluationEntityRoot { EvaluationEntity = new EvaluationEntity() });

            Assert.Equal(VersionedEvaluationNamespaces.VersionNumber, EntityVersionReader.ReadEntityVersionFromXml(xml));
        }

        [Fact]
        public void ResultTableTemplate_WithFormulaColumn_ReadsBack()
        {
            var formula = new ResultTableFormulaColumnEntity
            {
                Name = "Ratio", Formula = "a/2", Unit = "RU",
                VariableTable = new Dictionary<string, ResultColumnEntity> { { "a", new GeneralResultColumnEntity() } },
                FormulaVariableNames = new List<string> { "a" }
            };

            // The template holds one formula column; it is serialized and read back in a single
            // expression.
            var read = FromXml<ResultTableTemplate>(ToXml(new ResultTableTemplate(new ResultColumnEntity[] { formula })));

            var readFormula = Assert.IsType<ResultTableFormulaColumnEntity>(Assert.Single(read.Columns));
            Assert.Equal("a/2", readFormula.Formula);
            // The dictionary values are declared as ResultColumnEntity, so this confirms that the
            // derived GeneralResultColumnEntity also survives the round trip.
            Assert.IsType<GeneralResultColumnEntity>(readFormula.VariableTable["a"]);
        }
    }
}
