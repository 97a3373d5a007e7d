/*
 * Identifies a parameter by a key string and a parameter name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterIdentifierEntity
    {
        public string Key { get; set; }
        public string ParameterName { get; set; }
    }
}
