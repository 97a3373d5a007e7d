/*
 * Builds entities in an older saved format in memory and serialises them to XML with the shared
 * XmlSerializer. Each test checks that the version reader reports the expected number from that
 * XML, then hands the raw XML to the current converter and asserts that chosen field values come
 * through. The template test skips serialisation and feeds a hand-written XML string straight to
 * the template mapper. The tests share no state and need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.XmlSerialization;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters;
using Xunit;
using E2 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity;
using M1 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity;
using M1Root = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntityRoot;

namespace Solrato.Tests.EntityConversion
{
    /// <summary>
    /// Files saved by older versions are read by the version readers the program calls and come out in the
    /// current model.
    /// </summary>
    public class OldEntityUpgradeTests
    {
        [Fact]
        public void MethodSavedInVersion1_IsUpgradedToCurrentModel()
        {
            // The step's child and cycle-run collections are given empty instances; only its Name
            // is checked after conversion.
            var step = new M1.AssayStep
            {
                Name = "Sample",
                ChildSteps = new M1.AssayStepCollection { StepList = new List<M1.AssayStep>() },
                CycleRunCollection = new M1.AssayStepCycleRunCollection(),
                TotalCycleRunCollection = new M1.AssayStepCycleRunCollection()
            };
            // In the version-1 method, controls sit in three separate lists (positive, negative,
            // blank) instead of one collection.
            var old = new M1Root
            {
                MethodEntity = new M1.Method
                {
                    RunningBuffer = "HBS-EP+",
                    DataCollectionRate = 10,
                    AssaySteps = new M1.AssayStepCollection { StepList = new List<M1.AssayStep> { step } },
                    PositiveControls = new List<string> { "Pos A" },
                    NegativeControls = new List<string>(),
                    BlankControls = new List<string> { "Buffer" }
                }
            };
            // Serialising first means the converter sees real version-1 XML, not an object graph.
            var xml = new XmlSerializer<M1Root>().ToXmlString(old);
            // The version number is read from the XML itself, so this confirms the input is
            // recognised as version 1 before conversion.
            Assert.Equal(1, EntityVersionReader.ReadEntityVersionFromXml(xml));

            // The converter takes the XML string, detects its version and upgrades it to the
            // current root type.
            var current = new MethodBuilderEntityVersionConverter().ConvertToMethodBuilderEntityRootFrom(xml);

            Assert.Equal("HBS-EP+", current.MethodEntity.RunningBuffer);
            Assert.Equal(10, current.MethodEntity.DataCollectionRate);
            Assert.Equal("Sample", current.MethodEntity.AssaySteps[0].Name);
            // The three control lists are merged into ControlTypeSolutions. Positive holds Pos A,
            // negative is empty and blank holds Buffer, so the expected sequence also fixes
            // positive entries before blank ones.
            Assert.Equal(new[] { "Pos A", "Buffer" }, current.MethodEntity.ControlTypeSolutions.Select(c => c.Solution));
        }

        [Fact]
        public void EvaluationSavedInVersion2_IsUpgradedToCurrentModel()
        {
            // A fresh Guid means the Id check can only pass if the value is carried over.
            var id = Guid.NewGuid();
            var old = new E2.EvaluationEntityRoot { EvaluationEntity = new E2.EvaluationEntity { Name = "Kinetics run", Id = id, IsActive = true } };
            var xml = new XmlSerializer<E2.EvaluationEntityRoot>().ToXmlString(old);
            // This root serialises as version 2, so the converter follows its version-2 path.
            Assert.Equal(2, EntityVersionReader.ReadEntityVersionFromXml(xml));

            var current = new EvaluationEntityVersionConverter().ConvertToEvaluationEntityRootFrom(xml);

            Assert.Equal("Kinetics run", current.EvaluationEntity.Name);
            Assert.Equal(id, current.EvaluationEntity.Id);
            Assert.True(current.EvaluationEntity.IsActive);
        }

        [Fact]
        public void MethodTemplateSavedInVersion1_IsReadIntoTemplate()
        {
            // Hand-written template XML with a name, a description, a template type, an inner
            // definition element and one supported instrument type.
            const string xml = "<configuration><description><name>Kinetics</name><description>Multi-cycle</description>" +
                               "<methodTemplateType>Mdl</methodTemplateType></description>" +
                               "<methodDefinition><definition step=\"1\" /></methodDefinition>" +
                               "<supportedInstrumentTypes><instrumentType>Solrato8KPlus</instrumentType></supportedInstrumentTypes></configuration>";

            // The mapper is static and parses the string directly into the template model.
            var template = VersionedMethodTemplateMapper.DeserializeToMethodTemplate(xml);

            Assert.Equal("Kinetics", template.Name);
            Assert.Equal("Multi-cycle", template.Description);
            Assert.Equal(MethodTemplateType.Mdl, template.MethodTemplateType);
            // Assert.Single fails unless exactly one instrument type was read.
            Assert.Equal(InstrumentType.Solrato8KPlus, Assert.Single(template.SupportedInstrumentTypes).InstrumentType);
            // Definition keeps the methodDefinition content as text. Only the attribute is
            // checked, so formatting differences in the stored text do not matter.
            Assert.Contains("step=\"1\"", template.Definition);
        }
    }
}
