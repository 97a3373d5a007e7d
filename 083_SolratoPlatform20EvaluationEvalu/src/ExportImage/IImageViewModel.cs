/*
 * Image view model exposing a key, a group name and an export flag.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    public interface IImageViewModel
    {
        string Key { get; }
        bool ShowInExport { get; }
        string GroupName { get; }
    }
}
