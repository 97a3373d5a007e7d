using System.Collections;
using System.Collections.Generic;
using Microsoft.ML;
using Microsoft.ML.Data;

namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Defines methods for loading IDataView instances from domain data.
    /// </summary>
    public interface IMLContextDataLoader
    {
        /// <summary>
        /// Loads data from an <see cref="IEnumerable"/> input into an <see cref="IDataView"/>.
        /// </summary>
        /// <typeparam name="TRow">The type of the row.</typeparam>
        /// <param name="mlContext">The machine learning context.</param>
        /// <param name="data">The data.</param>
        /// <param name="schemaDefinition">The schema definition.</param>
        /// <returns>The filled data view.</returns>
        /// <remarks>
        /// see https://docs.microsoft.com/en-us/dotnet/api/microsoft.ml.datasetensumeratorextensions.loadfromenumerable
        /// </remarks>
        IDataView LoadFromEnumerable<TRow>(MLContext mlContext, IEnumerable<TRow> data, SchemaDefinition? schemaDefinition = null) where TRow : class;
    }
}
