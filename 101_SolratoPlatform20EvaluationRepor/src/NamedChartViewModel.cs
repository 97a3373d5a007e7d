/*
 * Pairs a chart with either a caption name or, for thumbnails that have a detailed caption, a list
 * of labelled detail lines.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class NamedChartViewModel : PropertyChangedNotifier
    {
        public string Name { get; }

        public List<Detail> Items{get;}=new List<Detail>();
        public ThumbnailChartViewModel Chart { get; }

        public NamedChartViewModel(ReportChart c, ThumbnailChartViewModel chart, bool thumbnail)
        {
            Chart = chart;
            

            // A thumbnail with a detailed caption fills Items from its non-blank fields,
            // relabelling Sample as Analyte, Curve as Sensorgram and GroupName as Model, and
            // leaves Name null; otherwise only Name is set, from ChartCaption.
            if ( thumbnail && c.ThumbnailCaptionDetailed != null)
            {
                var cs = c.ThumbnailCaptionDetailed;
                if (!string.IsNullOrWhiteSpace(cs.Run))
                    Items.Add(new Detail("Run",cs.Run));
                if (!string.IsNullOrWhiteSpace(cs.Ligand))
                    Items.Add(new Detail("Ligand", cs.Ligand));

                if (!string.IsNullOrWhiteSpace(cs.Sample))
                    Items.Add(new Detail("Analyte", cs.Sample));
                if (!string.IsNullOrWhiteSpace(cs.Curve))
                    Items.Add(new Detail("Sensorgram", cs.Curve));
                if (!string.IsNullOrWhiteSpace(cs.Temperature))
                    Items.Add(new Detail("Temperature",cs.Temperature));
                if (!string.IsNullOrWhiteSpace(cs.GroupName))
                    Items.Add(new Detail("Model",cs.GroupName));

                // Null parameter entries and entries with a blank value are skipped, but
                // Parameters1 and Parameters2 themselves must not be null.
                foreach ( var item in cs.Parameters1)
                    if (!string.IsNullOrWhiteSpace(item?.Value))
                        Items.Add(new Detail(item.Name, item.Value));
                foreach (var item in cs.Parameters2)
                    if (!string.IsNullOrWhiteSpace(item?.Value))
                        Items.Add(new Detail(item.Name, item.Value));
            }
            else
                Name = c.ChartCaption;
        }
    }
}
