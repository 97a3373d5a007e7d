/*
 * Turns a run method summary into a FlowDocument for a modal preview dialog. Each assay step
 * becomes a bold paragraph with its cycle count and name, followed by its values separated by
 * commas. Each of the step's commands becomes its own indented paragraph below it.
 */
using System.Linq;
using System.Windows.Documents;
using System.Windows.Media;
using Solrato.Platform20.Common.MethodBuilderModel.MethodSummary;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    public class RunMethodViewModel : DialogViewModelBase
    {
        public FlowDocument FlowDocument { get; } 

        public RunMethodViewModel(string caption, RunMethodSummary runMethodSummary) : base(caption)
        {
            FlowDocument = new FlowDocument();
            FlowDocument.FontFamily = new FontFamily("#Mimera Aktiv");
            foreach (var assayStepSummary in runMethodSummary.AssayStepSummaries)
            {
                // For a step with 3 cycles named Wash, the bold part reads "3 Wash ", and the
                // trailing space separates it from the first value.
                var paragraph = new Paragraph(
                    new Bold(new Run($"{assayStepSummary.NumberOfCycles} {assayStepSummary.Name} ")));
                var valueIndex = 0;
                foreach (var valueString in assayStepSummary.Values)
                {
                    paragraph.Inlines.Add(new Run(valueString));
                    // Every value but the last gets a comma after it, by position.
                    if (++valueIndex < assayStepSummary.Values.Count)
                    {
                        paragraph.Inlines.Add(new Run(", "));
                    }
                }

                FlowDocument.Blocks.Add(paragraph);
                // Command paragraphs are added after the step paragraph, so each step's commands
                // appear beneath it.
                foreach (var commandSummary in assayStepSummary.Commands)
                {
                    paragraph = new Paragraph(new Bold(new Run(commandSummary.CommandName)))
                    { 
                        // A left margin of 50 indents commands under their step, and a bottom
                        // margin of 10 spaces them apart.
                        Margin = new System.Windows.Thickness(50, 0, 0, 10)
                    };
                    // A command without values is only its bold name; when it has values, they
                    // start on a new line.
                    if (commandSummary.Values.Any())
                    {
                        paragraph.Inlines.Add(new LineBreak());
                    }
                    var commandValueIndex = 0;
                    foreach (var valueString in commandSummary.Values)
                    {
                        paragraph.Inlines.Add(new Run(valueString));
                        // This follows the same comma rule as the step values: values a, b and c
                        // give "a, b, c".
                        if (++commandValueIndex < commandSummary.Values.Count)
                        {
                            paragraph.Inlines.Add(new Run(", "));
                        }
                    }

                    FlowDocument.Blocks.Add(paragraph);
                }
            }
        }
    }
}
