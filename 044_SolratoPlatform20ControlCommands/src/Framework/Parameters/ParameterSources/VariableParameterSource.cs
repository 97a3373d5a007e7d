/*
 * Picks one of two inner sources for each object, a variable source or a non-variable one, using
 * two predicates. Reads use the variable source only when both VariableWhen and UsedWhen hold,
 * while writes check VariableWhen alone. The builder methods return new instances with changed
 * predicates or sources and leave this one as it is, and PreTransform moves the whole arrangement
 * onto another object type.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources
{
    using System;

    public sealed class VariableParameterSource<TVariableData, TType> : IParameterSource<TVariableData, TType>
    {
        /// <summary>
        /// One source fills both slots and both predicates are fixed to true, so every read and
        /// write goes to that single source.
        /// </summary>
        public VariableParameterSource(IParameterSource<TVariableData, TType> source)
            : this(AlwaysVariable, AlwaysUsed, source, source)
        {
        }

        /// <summary>
        /// UsedWhen defaults to always true, so reads and writes pick the same source.
        /// </summary>
        public VariableParameterSource(
            Func<TVariableData, bool> variableWhen,
            IParameterSource<TVariableData, TType> nonVariableSource,
            IParameterSource<TVariableData, TType> variableSource)
            : this(variableWhen, AlwaysUsed, nonVariableSource, variableSource)
        {
        }

        public VariableParameterSource(
            Func<TVariableData, bool> variableWhen,
            Func<TVariableData, bool> usedWhen,
            IParameterSource<TVariableData, TType> nonVariableSource,
            IParameterSource<TVariableData, TType> variableSource)
        {
            this.VariableWhen = variableWhen ?? throw new ArgumentNullException(nameof(variableWhen));
            this.UsedWhen = usedWhen ?? throw new ArgumentNullException(nameof(usedWhen));
            this.NonVariableSource = nonVariableSource ?? throw new ArgumentNullException(nameof(nonVariableSource));
            this.VariableSource = variableSource ?? throw new ArgumentNullException(nameof(variableSource));
        }

        public Func<TVariableData, bool> VariableWhen { get; }

        public Func<TVariableData, bool> UsedWhen { get; }

        public IParameterSource<TVariableData, TType> NonVariableSource { get; }

        public IParameterSource<TVariableData, TType> VariableSource { get; }

        private static bool AlwaysVariable(TVariableData command)
        {
            return true;
        }

        private static bool AlwaysUsed(TVariableData command)
        {
            return true;
        }

        public TType Get(TVariableData obj)
        {
            // Example: if VariableWhen is true and UsedWhen is false, Get reads from
            // NonVariableSource, yet Set for the same object still writes to VariableSource.
            return this.VariableWhen(obj) && this.UsedWhen(obj)
                ? this.VariableSource.Get(obj)
                : this.NonVariableSource.Get(obj);
        }

        public void Set(TVariableData obj, TType value)
        {
            if (this.VariableWhen(obj))
                this.VariableSource.Set(obj, value);
            else
                this.NonVariableSource.Set(obj, value);
        }

        /// <summary>
        /// Each predicate and both sources are wrapped so the transform is applied on every call;
        /// the transform therefore runs again for each predicate checked and once more inside the
        /// chosen source.
        /// </summary>
        public VariableParameterSource<TOther, TType> PreTransform<TOther>(Func<TOther, TVariableData> transform)
        {
            return new (
                other => this.VariableWhen(transform(other)),
                other => this.UsedWhen(transform(other)),
                this.NonVariableSource.PreTransform(transform),
                this.VariableSource.PreTransform(transform));
        }

        /// <summary>
        /// The new variable test also requires usedWhen, so for any object where usedWhen is false,
        /// both reads and writes fall back to NonVariableSource.
        /// </summary>
        public VariableParameterSource<TVariableData, TType> WithOtherUsedWhen(Func<TVariableData, bool> usedWhen)
        {
            return new (
                data => this.VariableWhen(data) && usedWhen(data),
                usedWhen,
                this.NonVariableSource,
                this.VariableSource);
        }

        /// <summary>
        /// Both slots hold NonVariableSource, so reads and writes always reach it; the inverted
        /// VariableWhen only matters to code that reads the VariableWhen property.
        /// </summary>
        public VariableParameterSource<TVariableData, TType> AsCommandLevelSource()
        {
            return new (
                data => !this.VariableWhen(data) && this.UsedWhen(data),
                this.UsedWhen,
                this.NonVariableSource,
                this.NonVariableSource);
        }

        /// <summary>
        /// Keeps UsedWhen and both sources; only the test that picks the variable source changes.
        /// </summary>
        public VariableParameterSource<TVariableData, TType> WithDifferentVariableCriterion(Func<TVariableData, bool> variableWhen)
        {
            return new (variableWhen, this.UsedWhen, this.NonVariableSource, this.VariableSource);
        }
    }
}
