/*
 * Tests the version conversion of stored method, evaluation, template and exported run data.
 * Version readers refuse a version above what they support, and a method in the current version
 * reads back unchanged. Single-step evaluation converters rewrite report point names (2 to 3) and
 * parse legacy report JSON into typed settings (17 to 18). Templates without an instrument list
 * derive their instruments, and a binary run export written under the 1.1 type names is restored
 * and mapped to the current model. The aliases E2, E17, Old11 and CurrentMethod select the entity
 * classes of each schema version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using Solrato.Platform20.Common.XmlSerialization;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters;
using Solrato.Platform20.DAL.Entity.Version.Conversion.EntityModels;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version2To3;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version17To18;
using Xunit;
using CurrentMethod = Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot;
using E17 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity;
using E2 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity;
using Old11 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models;

namespace Solrato.Tests.EntityConversion
{
    public class ConversionRuleTests
    {
        [Theory]
        [InlineData("method", "<MethodBuilderEntityRoot xmlns=\"http://solrato.platform20.version.14/M\" />", 14)]
        [InlineData("evaluation", "<EvaluationEntityRoot xmlns=\"http://solrato.platform20.version.19/E\" />", 19)]
        public void VersionReaders_RejectVersionsNewerThanCurrent(string kind, string xml, int version)
        {
            // One test body serves both readers; the cast on the first lambda gives the
            // conditional expression its type.
            Action read = kind == "method"
                ? (Action)(() => new MethodBuilderEntityVersionConverter().ConvertToMethodBuilderEntityRootFrom(xml))
                : () => new EvaluationEntityVersionConverter().ConvertToEvaluationEntityRootFrom(xml);

            // ThrowsAny accepts any exception type, so only the message text is pinned.
            var error = Assert.ThrowsAny<Exception>(read);

            Assert.Equal("Version not supported : " + version, error.Message);
        }

        [Fact]
        public void MethodInCurrentVersion_IsReadWithoutUpgrade()
        {
            var root = new CurrentMethod.MethodBuilderEntityRoot { MethodEntity = new CurrentMethod.MethodBuilderEntity.Method { RunningBuffer = "PBS" } };
            // Serializing with the current classes writes the current version into the namespace,
            // so the reader has nothing to upgrade.
            var xml = MethodBuilderEntityVersionConverter.GetMethodBuilderEntityXmlFrom(root);

            var read = new MethodBuilderEntityVersionConverter().ConvertToMethodBuilderEntityRootFrom(xml);

            Assert.Equal("PBS", read.MethodEntity.RunningBuffer);
        }

        [Theory]
        [InlineData(E2.EvaluationCommon.Enums.InjectionTypeDal.SingleCycleKinetics, "Binding early", "SCK binding early")]
        [InlineData(E2.EvaluationCommon.Enums.InjectionTypeDal.Aba, "Baseline", "A-B-A baseline")]
        [InlineData(E2.EvaluationCommon.Enums.InjectionTypeDal.Analyte, "Stability late", "Analyte stability late")]
        [InlineData(E2.EvaluationCommon.Enums.InjectionTypeDal.Capture, "Baseline", "Baseline")]
        [InlineData(E2.EvaluationCommon.Enums.InjectionTypeDal.Analyte, "Level", "Level")]
        public void Version2To3_PrefixesStandardReportPointNamesWithInjectionType(E2.EvaluationCommon.Enums.InjectionTypeDal type, string name, string expected)
        {
            var definition = new E2.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity { Name = name, InjectionType = type };
            var root = new E2.EvaluationEntityRoot { EvaluationEntity = new E2.EvaluationEntity { ReportPointDefinitions = new List<E2.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity> { definition } } };

            // Analyte "Level" and Capture "Baseline" come back unchanged: only the standard report
            // point names get a prefix, and capture injections get none.
            var converted = new EvaluationEntityConverterVersion2To3().Convert(root);

            Assert.Equal(expected, converted.EvaluationEntity.ReportPointDefinitions.Single().Name);
        }

        [Fact]
        public void Version17To18_TurnsLegacyReportToolJsonIntoSettings()
        {
            // In version 17 the report settings are one JSON string; the converter parses it into
            // the typed settings object of the next version.
            const string json = "{\"reportSettings\":{\"comment\":\"Weekly\",\"evaluationProperties\":[\"Path\"]}," +
                                "\"evaluationItemStates\":[{\"Name\":\"Kinetics\",\"columnCount\":2," +
                                "\"CurveGroups\":{\"Charts\":[{\"Id\":\"c1\",\"Selected\":true,\"Comment\":\"fit\"}],\"Thumbnails\":[{\"Id\":\"t1\",\"Selected\":false}]}," +
                                "\"Tables\":[{\"Id\":\"tab\",\"Name\":\"Results\",\"Columns\":[{\"Id\":\"ka\",\"Selected\":true}],\"Rows\":[]}]}]}";

            var settings = ConvertReportTool(json).PowerPointExport.Settings;

            Assert.True(settings.FromLegacy);
            Assert.Equal("Weekly", settings.Comment);
            // The legacy property "Path" counts as an evaluation property, not a run property.
            Assert.True(settings.IncludeEvaluationProperties);
            Assert.False(settings.IncludeRunProperties);
            var item = Assert.Single(settings.EvaluationItemStates);
            Assert.Equal("Kinetics", item.Name);
            Assert.Equal(2, item.ColumnCount);
            Assert.Equal("fit", Assert.Single(item.Charts).Comment);
            Assert.Equal("ka", Assert.Single(Assert.Single(item.Tables).Columns).Id);
            // The legacy JSON has no on/off rate charts or heat maps, so those collections stay
            // null rather than empty.
            Assert.Null(item.OnOffRateCharts);
            Assert.Null(item.HeatMaps);
        }

        [Theory]
        [InlineData("RunNames", true, false)]
        [InlineData("RunProperties", false, true)]
        [InlineData("Comment", false, false)]
        public void Version17To18_DerivesIncludedPropertiesFromLegacyList(string property, bool evaluation, bool run)
        {
            // Trace over the cases: "RunNames" sets only the evaluation flag, "RunProperties" only
            // the run flag, and "Comment" neither.
            var json = "{\"reportSettings\":{\"comment\":\"\",\"evaluationProperties\":[\"" + property + "\"]},\"evaluationItemStates\":[]}";

            var settings = ConvertReportTool(json).PowerPointExport.Settings;

            Assert.Equal(evaluation, settings.IncludeEvaluationProperties);
            Assert.Equal(run, settings.IncludeRunProperties);
        }

        [Fact]
        public void Version17To18_LeavesEmptyLegacySettingsUnset()
        {
            // An empty legacy string converts to null settings instead of throwing.
            Assert.Null(ConvertReportTool("").PowerPointExport.Settings);
        }

        /// <summary>
        /// Wraps a legacy settings string in a minimal version 17 root and returns the converted
        /// entity.
        /// </summary>
        private static Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationEntity ConvertReportTool(string settings)
        {
            var root = new E17.EvaluationEntityRoot
            {
                EvaluationEntity = new E17.EvaluationEntity { PowerPointExport = new E17.EvaluationCommon.ReportTool.ReportToolEntity { Settings = settings } }
            };
            return new EvaluationEntityConverterVersion17To18().Convert(root).EvaluationEntity;
        }

        [Theory]
        [InlineData("Mdl", 2, new[] { InstrumentType.Solrato8K, InstrumentType.Solrato8KPlus })]
        [InlineData("Mdl", 3, new[] { InstrumentType.Solrato8KPlus })]
        [InlineData("Immobilization", 0, new[] { InstrumentType.Solrato8K, InstrumentType.Solrato8KPlus })]
        [InlineData("Tool", 3, new InstrumentType[0])]
        public void TemplateWithoutInstrumentList_DerivesInstrumentsFromTrayCount(string type, int trays, InstrumentType[] expected)
        {
            // Only the tray count is set, so the template below carries no list of supported
            // instruments.
            var method = new CurrentMethod.MethodBuilderEntityRoot
            {
                MethodEntity = new CurrentMethod.MethodBuilderEntity.Method { PositioningSettings = new CurrentMethod.PositioningEntity.PositioningSettings { DefinedNumberOfTrays = trays } }
            };
            var definition = XElement.Parse(MethodBuilderEntityVersionConverter.GetMethodBuilderEntityXmlFrom(method));
            // The template XML holds a description with name and template type, and the method
            // definition, with no instrument list element.
            var xml = new XElement("configuration",
                new XElement("description", new XElement("name", "T"), new XElement("methodTemplateType", type)),
                new XElement("methodDefinition", definition)).ToString();

            var template = VersionedMethodTemplateMapper.DeserializeToMethodTemplate(xml);

            // Trace: Mdl with 2 trays gives both 8K models, Mdl with 3 trays only the 8K Plus,
            // Immobilization both whatever the tray count, and Tool none.
            Assert.Equal(expected, template.SupportedInstrumentTypes.Select(t => t.InstrumentType).ToArray());
        }

        [Fact]
        public void TemplateSavedWithRun_ReadsBackTypeAndInstruments()
        {
            // The definition is opaque text to the mapper; the round trip must keep name, type and
            // instruments.
            var template = new MethodTemplate
            {
                Name = "Wash",
                Definition = "<wash />",
                MethodTemplateType = MethodTemplateType.Griffin,
                SupportedInstrumentTypes = new List<InstrumentTypeMethodTemplate> { new InstrumentTypeMethodTemplate { InstrumentType = InstrumentType.SolratoT200 } }
            };

            var read = VersionedMethodTemplateMapper.DeserializeToMethodTemplate(VersionedMethodTemplateMapper.SerializeToVersionedMethodTemplateRootAsXmlString(template));

            Assert.Equal("Wash", read.Name);
            Assert.Equal(MethodTemplateType.Griffin, read.MethodTemplateType);
            Assert.Equal(InstrumentType.SolratoT200, Assert.Single(read.SupportedInstrumentTypes).InstrumentType);
        }

        [Fact]
        public void RunExportedByVersion11_IsRestoredUnderItsOldTypeNamesAndUpgraded()
        {
            var old = new Old11.Run { RunId = Guid.NewGuid(), Name = "Run 7", RunningBuffer = "HBS-N", State = Old11.RunState.Ready };
            var stream = new MemoryStream();
            // The binder rewrites type and assembly names while writing, so the stream carries the
            // names of the 1.1 program instead of the test's classes.
            new BinaryFormatter { Binder = new OldTypeNameBinder() }.Serialize(stream, old);
            stream.Position = 0;

            // The reader is given the old namespace and the namespace the Old11 classes now live
            // in, so names in the stream can be mapped back to them.
            var restored = EntityModelsSerializeHandler.Deserialize<Old11.Run>(stream, new List<string> { OldTypeNameBinder.OldNamespace }, typeof(Old11.Run).Namespace);
            // Maps the restored 1.1 run onto the current Run model.
            var current = new EntityModelsConverter11To20().Map(restored);

            Assert.Equal(old.RunId, current.RunId);
            Assert.Equal("Run 7", current.Name);
            Assert.Equal("HBS-N", current.RunningBuffer);
            Assert.Equal(RunState.Ready, current.State);
        }

        /// <summary>Writes the 1.1 models under the namespace and assembly the 1.1 program used.</summary>
        private sealed class OldTypeNameBinder : SerializationBinder
        {
            public const string OldNamespace = "GE.Healthcare.Solrato.DAL.Entity.Models";

            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                // Types from the assembly holding the Old11 classes are written under the 1.1
                // assembly name; types from any other assembly keep their own.
                var oldAssembly = typeof(Old11.Run).Assembly.FullName;
                assemblyName = serializedType.Assembly.FullName == oldAssembly ? "DAL.Entity, Version=1.1.0.0, Culture=neutral, PublicKeyToken=null" : serializedType.Assembly.FullName;
                // The namespace and assembly names are replaced inside the full type name too,
                // which also covers assembly names embedded in generic type arguments.
                typeName = serializedType.FullName.Replace(typeof(Old11.Run).Namespace, OldNamespace).Replace(oldAssembly, "DAL.Entity, Version=1.1.0.0, Culture=neutral, PublicKeyToken=null");
            }

            /// <summary>
            /// Returning null lets BinaryFormatter fall back to its default type lookup; this
            /// binder only changes names when writing.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName) => null;
        }
    }
}
