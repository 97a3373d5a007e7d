// The DTO files import this namespace, but none of them uses a type from it, so it stays empty
// here: an empty declaration is enough for those using directives to resolve.
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Versioning
{
}
