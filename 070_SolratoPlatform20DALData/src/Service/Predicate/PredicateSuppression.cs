namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// An attribute argument must be a compile-time constant, so the justification text is kept as
    /// a const that this class's own attribute also uses.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1053:StaticHolderTypesShouldNotHaveConstructors",
        Justification = PredicateSuppression.ExpressionUsageJustification)]
    internal static class PredicateSuppression
    {
        /// <summary>
        /// Justification on why this Class is violating standard code analysis rules.
        /// </summary>
        public const string ExpressionUsageJustification =
            "This is needed due to the nature of the code. Usage is very easy.";
    }
}
