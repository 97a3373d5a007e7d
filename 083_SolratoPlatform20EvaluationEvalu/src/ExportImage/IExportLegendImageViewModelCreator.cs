/*
 * Contract for producing the image view model of a legend.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    public interface IExportLegendImageViewModelCreator
    {
        IImageViewModel CreateLegend();
    }
}
