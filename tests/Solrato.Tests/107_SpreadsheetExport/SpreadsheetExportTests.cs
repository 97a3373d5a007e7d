/*
 * Tests of the spreadsheet export settings and their templates. The first test builds an export
 * model on a default stored record and adds an audit-trail section, a sensorgram section and a
 * kinetics/affinity section. It then changes the sensorgram settings and maps the record to a
 * template model, to a template record and back again, checking the result. The second test builds
 * a template by hand and applies it to a new export through an item-id mapper. It checks which
 * sections arrive and which settings they carry. The logger given to the applier discards every
 * message.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template;
using Xunit;

namespace Solrato.Tests.SpreadsheetExport
{
    public class SpreadsheetExportTests
    {
        /// <summary>
        /// Logger that drops every message, so the applier can run without anything collecting its
        /// output.
        /// </summary>
        private sealed class NullLogger : IEvaluationTemplateLogger
        {
            public string ItemName { get; set; }
            public void Add(EvaluationTemplateMessageType messageType) { }
            public void Add(EvaluationTemplateMessageType messageType, params string[] arguments) { }
        }

        /// <summary>
        /// Export settings saved as a template and loaded back keep the item order, the item ids and
        /// every setting (enums travel between model and stored record by name).
        /// </summary>
        [Fact]
        public void TemplateRoundTrip_KeepsOrderIdsAndSettings()
        {
            var sensorgramId = Guid.NewGuid();
            var kineticsId = Guid.NewGuid();
            // The round trip below maps `stored`, not `export`, so it sees the added sections only
            // if the model writes them into this record.
            var stored = EvaluationExportModel.CreateDefaultEntity();
            var export = new EvaluationExportModel(stored);
            export.AddAuditTrailModel();
            export.AddSensorgramModel(sensorgramId);
            export.AddKineticsAffinityModel(kineticsId, KineticsAffinityPurpose.Kinetics);
            // These values are what the assertions compare after the round trip, so each
            // sensorgram setting is checked for being carried.
            var sensorgram = export.GetSensorgramModel(sensorgramId);
            sensorgram.ImageSize = ExportImageSize.Large;
            sensorgram.TableColumnOption = ExportTableColumnOption.All;
            sensorgram.ImagePosition = ExportImagePosition.TableColumn;
            sensorgram.ImagesPerRow = 3;
            sensorgram.IncludeExcludedData = false;

            // Saved as a template record and loaded again (template records hold no group selection).
            var template = EvaluationExportTemplateMapper.MapToModel(EvaluationExportTemplateMapper.MapToEntity(
                EvaluationExportTemplateMapper.MapToModel(stored)));

            // Sections must come back in the order they were added, which is what lets the next
            // lines read the sensorgram at index 1 and the kinetics section at index 2; the casts
            // throw if that order changes.
            Assert.Equal(new[] { typeof(EvaluationExportAuditTrailTemplateModel), typeof(EvaluationExportSensorgramTemplateModel), typeof(EvaluationExportKineticsAffinityTemplateModel) },
                template.ExportItems.Select(i => i.GetType()));
            var s = (EvaluationExportSensorgramTemplateModel)template.ExportItems[1];
            Assert.Equal(sensorgramId, s.ItemId);
            Assert.Equal(ExportImageSize.Large, s.ImageSize);
            Assert.Equal(ExportTableColumnOption.All, s.TableColumnOption);
            Assert.Equal(ExportImagePosition.TableColumn, s.ImagePosition);
            Assert.Equal(3, s.ImagesPerRow);
            Assert.False(s.IncludeExcludedData);
            var k = (EvaluationExportKineticsAffinityTemplateModel)template.ExportItems[2];
            Assert.Equal(kineticsId, k.ItemId);
            // The purpose passed to AddKineticsAffinityModel must survive too, not only the id.
            Assert.Equal(KineticsAffinityPurpose.Kinetics, k.Purpose);
        }

        /// <summary>
        /// Applying a template adds the whole-evaluation sections as they are, and the item
        /// sections only for template ids the mapper knows, under the evaluation's own item id.
        /// </summary>
        [Fact]
        public void TemplateApply_MapsItemIdsAndSkipsUnmappedItems()
        {
            // Only templateItemId is registered in the mapper below, so the plot section's fresh
            // random id stays unknown.
            var templateItemId = Guid.NewGuid();
            var evaluationItemId = Guid.NewGuid();
            var template = new EvaluationExportTemplateModel();
            // The properties section has no item id, so it is applied without going through the
            // mapper.
            template.ExportItems.Add(new EvaluationExportPropertiesTemplateModel { IsIncluded = true });
            template.ExportItems.Add(new EvaluationExportSensorgramTemplateModel
            {
                ItemId = templateItemId, IsIncluded = true, ImageSize = ExportImageSize.Small,
                ImagePosition = ExportImagePosition.MultipleRows, ImagesPerRow = 7
            });
            // Its id is never added to idMapper, so the applier is expected to drop this section.
            template.ExportItems.Add(new EvaluationExportPlotTemplateModel { ItemId = Guid.NewGuid(), IsIncluded = true });
            var idMapper = new EvaluationItemIdTemplateMapper();
            idMapper.Add(templateItemId, evaluationItemId);
            var export = new EvaluationExportModel(EvaluationExportModel.CreateDefaultEntity());

            EvaluationExportTemplateApplier.Apply(template, export, idMapper, new NullLogger());

            // Only properties and sensorgram arrive; the plot is missing because its template id
            // has no mapping.
            Assert.Equal(new[] { typeof(EvaluationExportPropertiesModel), typeof(EvaluationExportSensorgramModel) },
                export.ExportItems.Select(i => i.GetType()));
            // Looked up by the evaluation's id, not the template's, which shows the settings were
            // moved onto the mapped id.
            var sensorgram = export.GetSensorgramModel(evaluationItemId);
            Assert.Equal(ExportImageSize.Small, sensorgram.ImageSize);
            Assert.Equal(ExportImagePosition.MultipleRows, sensorgram.ImagePosition);
            Assert.Equal(7, sensorgram.ImagesPerRow);
        }
    }
}
