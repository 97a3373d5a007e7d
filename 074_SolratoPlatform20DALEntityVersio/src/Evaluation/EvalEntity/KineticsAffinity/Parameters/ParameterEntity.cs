/*
 * Pairs a parameter's identifier (key and name) with its fitted result (value and standard error).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterEntity
    {
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }
        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
