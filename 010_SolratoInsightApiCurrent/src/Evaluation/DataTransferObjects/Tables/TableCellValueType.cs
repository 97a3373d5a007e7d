/*
 * Kind of value a table cell holds: text, integer, double, or double with symbol.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables
{
    public enum TableCellValueType
    {
        Text,
        Integer,
        Double,
        DoubleWithSymbol
	}
}
