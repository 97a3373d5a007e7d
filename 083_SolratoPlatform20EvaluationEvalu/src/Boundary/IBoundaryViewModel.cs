/*
 * Contract for one boundary with an activity flag, a nullable response, a group name and model
 * update notification.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Boundary
{
    public interface IBoundaryViewModel
    {
        bool IsActive { get; }
        double? Response { get; set; }
        bool SetResponseFromReferenceLine(double? value);
        string GroupName { get; }
        void ModelUpdated();
    }
}
