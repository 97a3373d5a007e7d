namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    /// <summary>
    /// a boolean criteria on a model, but where the boolean is based on the evaluation of one of its property against
    /// a given static value.
    /// </summary>
    /// <typeparam name="TInput">The model type</typeparam>
    /// <typeparam name="TData">The data type of the property evaluated in the model</typeparam>
    public interface ISingleDataFilterCriteria<TInput, out TData> : IBooleanFilterCriteria<TInput>
    {
        /// <summary>
        /// Gets the data used under this criteria.
        /// </summary>
        TData Data { get; }
    }
}
