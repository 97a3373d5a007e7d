/*
 * Stores a published procedure's id, version and name at construction and, when SaveAs is called,
 * passes exactly those three values to the callback.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodCreation
{
  public class PublishedEvaluationMethodSaveAsManager
  {
    private readonly IPublishedEvaluationMethodSaveAsCallback _saveManagerCallback;
    private readonly System.Guid _publishedProcedureId;
    private readonly int _version;
    private readonly string _name;

    public PublishedEvaluationMethodSaveAsManager(System.Guid publishedProcedureId, int version, string name, IPublishedEvaluationMethodSaveAsCallback saveManagerCallback)
    {
      _publishedProcedureId = publishedProcedureId;
      this._version = version;
      _name = name;
      _saveManagerCallback = saveManagerCallback;
    }

    /// <summary>
    /// Every call forwards the same stored values, since the manager holds no other state.
    /// </summary>
    public void SaveAs()
    {
      _saveManagerCallback.SaveAs(_publishedProcedureId, _version, _name);
    }
  }
}
