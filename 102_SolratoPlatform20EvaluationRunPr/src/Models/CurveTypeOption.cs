/*
 * Declares two curve kinds, Reference and Active, as enum members.
 */
namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models
{
    public enum CurveTypeOption
    {
        Reference,
        Active,
    }
}
