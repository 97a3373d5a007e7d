namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    /// <summary>
    /// Represents a contract for a query criteria over
    /// a model. It exposes the predicate expression for
    /// queries.
    /// </summary>
    /// <typeparam name="TInput">the generic type of the model this object works on</typeparam>
    public interface IFilterCriteria<TInput>
    {
        /// <summary>
        /// Gets a PredicateExpression
        /// </summary>
        /// <returns>a new PredicateExpression expression</returns>
        PredicateExpression<TInput> Predicate { get; }
    }
}
