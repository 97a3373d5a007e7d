using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    /// <summary>
    /// Get the value and content type for a <see cref="SeriesModel"/>.
    /// </summary>
    public interface IResultTableColumn
    {
        /// <summary>
        /// Get the value from a <see cref="SeriesModel"/>.
        /// </summary>
        /// <param name="row">Contains the column values.</param>
        /// <returns>Value from the <see cref="IResultTableColumn"/> converted to be sortable.</returns>
        IComparable GetValue(SeriesModel row);

        /// <summary>
        /// Get the content type for the <paramref name="row"/>.
        /// </summary>
        /// <returns>Content type of the <paramref name="row"/>. For example
        /// <see cref="ValueFormatType.FormatEsw1010"/> or
        /// <see cref="ValueFormatType.FormatStandard"/>.</returns>
        ValueFormatType ContentType(SeriesModel row);

        /// <summary>
        /// Columns that are not numeric still return an IComparable from GetValue, so they can
        /// still be sorted.
        /// </summary>
        bool IsNumeric { get; }
    }
}
