namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    /// <summary>
    /// Temporary bag to hold color-by information while extracting and creating legend items.
    /// Probably it is advantageous to extract the legend items from the visible curves
    /// (except boundaries) in the visual box tree, but it does not seem trivial to implement.
    /// </summary>
    internal class OnOffColorByItem
    {
        /// <summary>
        /// GroupKey is actually "source group key" - the keys of actually underlying graph curves that produce this item
        /// </summary>
        public string GroupKey { get; }

        /// <summary>
        /// Equality and hashing use only Value; GroupKey and visibility flags are ignored.
        /// </summary>
        public object Value { get; }

        public bool IsAffinityVisible { get; }

        public bool IsKineticVisible { get; }

        public bool IsAnyVisible
        {
            get { return IsAffinityVisible || IsKineticVisible; }
        }

        public OnOffColorByItem(string groupKey, object value, bool isAffinityVisible, bool isKineticVisible)
        {
            GroupKey = groupKey;
            Value = value;
            IsAffinityVisible = isAffinityVisible;
            IsKineticVisible = isKineticVisible;
        }

        public override bool Equals(object obj)
        {
            return obj is OnOffColorByItem other && System.Object.Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            // Throws when Value is null, so items must have a non-null Value before they go into
            // hashed collections.
            return Value.GetHashCode();
        }
    }
}
