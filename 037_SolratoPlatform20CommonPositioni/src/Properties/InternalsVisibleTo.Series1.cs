using System.Runtime.CompilerServices;

// The Series 1 positioner (065) reads vial type names and group orders.
[assembly: InternalsVisibleTo("Control.Instruments.Series1")]
