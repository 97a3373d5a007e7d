/*
 * Two Y axis mappings, Left and Right; Left is the default value.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public enum YAxisMapping
    {
        Left,
        Right,
    }
}
