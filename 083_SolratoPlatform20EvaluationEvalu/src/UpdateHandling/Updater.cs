namespace Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling
{
    /// <summary>
    /// Void delegate. It's a void delegate.
    /// </summary>
    public delegate void Updater();
}
