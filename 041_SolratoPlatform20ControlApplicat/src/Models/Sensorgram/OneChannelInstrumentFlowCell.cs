/*
 * Lists flow cells Fc1 to Fc6, with values 0 to 5, then every difference between two cells where
 * the first number is larger, fifteen pairs with values 6 to 20.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public enum OneChannelInstrumentFlowCell
    {
        Fc1,
        Fc2,
        Fc3,
        Fc4,
        Fc5,
        Fc6,
        Fc2Minus1,
        Fc3Minus1,
        Fc4Minus1,
        Fc5Minus1,
        Fc6Minus1,
        Fc3Minus2,
        Fc4Minus2,
        Fc5Minus2,
        Fc6Minus2,
        Fc4Minus3,
        Fc5Minus3,
        Fc6Minus3,
        Fc5Minus4,
        Fc6Minus4,
        Fc6Minus5,
    }
}
