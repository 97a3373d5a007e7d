/*
 * Declares an abstract base class with no members of its own.
 */
namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService
{
    internal abstract class ExportServiceEvaluationItemBase
    {
    }
}
