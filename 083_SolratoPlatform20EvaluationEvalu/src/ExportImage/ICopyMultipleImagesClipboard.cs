/*
 * Clipboard abstraction that stores and reads data by format key and can be cleared.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    public interface ICopyMultipleImagesClipboard
    {
        void Clear();
        void SetData(string format, object data);
        object GetData(string format);
    }
}
