namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    /// <summary>
    /// Provides constraint about a boolean value. 
    /// <see cref="IFilterCriteria{TInput}"/> for explanation
    /// </summary>
    /// <typeparam name="TInput">type of the value we expect</typeparam>
    public interface IBooleanFilterCriteria<TInput> : IFilterCriteria<TInput>
    {
        /// <summary>
        /// Gets a value indicating whether this <see cref="IBooleanFilterCriteria{TInput}"/> is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if selected; otherwise, <c>false</c>.
        /// </value>
        bool Selected { get; }
    }
}
