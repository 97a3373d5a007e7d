namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness
{
    /// <summary>
    /// Maps a value to the result that <see cref="UpdateTriggeringValue{TValue,TResult}"/> recalculates when invalidated.
    /// </summary>
    public delegate TResult InvalidatableMapping<in TValue, out TResult>(TValue value);
}
