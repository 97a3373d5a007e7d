/*
 * Builds an ML.NET schema definition for type T whose Features column is a fixed-length vector of
 * the given dimension.
 */
using Microsoft.ML.Data;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Factories
{
    internal static class SchemaFactory
    {
        public static SchemaDefinition Create<T>(int featureDimension)
        {
            var schemaDefinition = SchemaDefinition.Create(typeof(T), SchemaDefinition.Direction.Both);
            var featuresColumn = schemaDefinition["Features"];
            // Keeps the element type derived from T and replaces only the vector size; the cast
            // requires T to map a Features member to a vector column.
            var itemType = ((VectorDataViewType)featuresColumn.ColumnType).ItemType;
            featuresColumn.ColumnType = new VectorDataViewType(itemType, featureDimension);

            return schemaDefinition;
        }
    }
}
