/*
 * Immutable result of a save-evaluation dialog. The constructor fixes the success flag and the
 * chosen location, since both setters are private.
 */
namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public class SaveEvaluationDialogResult
    {
        public bool Successful { get; private set; }
        public EvaluationLocation Location { get; private set; }

        public SaveEvaluationDialogResult(bool successful, EvaluationLocation location)
        {
            Successful = successful;
            Location = location;
        }
    }
}
