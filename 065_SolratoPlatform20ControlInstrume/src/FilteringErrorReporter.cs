namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Common.Positioning;

    /// <summary>
    /// <see cref="IErrorReporter"/> that only gives access to the positioning rows that the client has specified care for.
    /// </summary>
    public sealed class FilteringErrorReporter : IErrorReporter
    {
        /// <summary>
        ///     Constructs an instance of the <see cref="FilteringErrorReporter"/>-class.
        /// </summary>
        /// <param name="reporter">Current reporter</param>
        /// <param name="positioningRowsToCareFor"><see cref="PositioningRow.Id"/> of the rows that should be checked against.</param>
        public FilteringErrorReporter(IErrorReporter reporter, IEnumerable<int> positioningRowsToCareFor)
        {
            // A null reporter fails here, before the row list is read.
            this.Reporter = reporter ?? throw new ArgumentNullException(nameof(reporter));
            // The ids are copied into a set once, so later changes to the caller's sequence have
            // no effect, duplicate ids collapse, and each lookup is a hash lookup.
            HashSet<int> positioningRowsToCareForHashSet = positioningRowsToCareFor?.ToHashSet();
            this.PositioningRowsToCareFor = positioningRowsToCareForHashSet ?? throw new ArgumentNullException(nameof(positioningRowsToCareFor));
        }

        /// <inheritdoc cref="IErrorReporter.AllReportedErrors" />
        public IEnumerable<ErrorInfo> AllReportedErrors => this.Reporter.AllReportedErrors;

        /// <inheritdoc cref="IErrorReporter.HasErrors" />
        public bool HasErrors => this.Reporter.HasErrors;

        private IErrorReporter Reporter { get; }

        private HashSet<int> PositioningRowsToCareFor { get; }

        /// <inheritdoc cref="IErrorReporter.ReportError(ErrorInfo)" />
        public void ReportError(ErrorInfo error)
        {
            // Errors passed as a whole object go through unfiltered, whatever row they name.
            this.Reporter.ReportError(error);
        }

        /// <inheritdoc cref="IErrorReporter.ReportError(int,ErrorType)" />
        public void ReportError(int positioningId, ErrorType type)
        {
            // Row errors for ids outside the set are dropped silently, so a row outside the set
            // never reaches the wrapped reporter.
            if (this.PositioningRowsToCareFor.Contains(positioningId))
            {
                this.Reporter.ReportError(positioningId, type);
            }
        }

        /// <inheritdoc cref="IErrorReporter.RowHasError(int)" />
        public bool RowHasError(int positioningId)
        {
            // A row outside the set reports no error even when the wrapped reporter holds one for
            // it.
            return this.PositioningRowsToCareFor.Contains(positioningId) && this.Reporter.RowHasError(positioningId);
        }
    }
}
