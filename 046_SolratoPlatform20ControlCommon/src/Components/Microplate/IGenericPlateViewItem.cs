/*
 * Gives a plate view item its X and Y placement values.
 */
namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    internal interface IGenericPlateViewItem
    {
        double X { get; }
        double Y { get; }
    }
}
