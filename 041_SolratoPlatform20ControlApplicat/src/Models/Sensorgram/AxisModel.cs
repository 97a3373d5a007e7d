/*
 * Describes one chart axis by numeric id, label text and unit, with a settable visibility flag;
 * callers tell axes apart by Id, and Clone copies all four values.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class AxisModel : System.ICloneable
    {
        public int Id { get; }
        public string Text { get; }
        public string Unit { get; }
        public bool Visible { get; set; } = true;

        public AxisModel(int id, string text, string unit)
        {
            Id = id;
            Text = text;
            Unit = unit;
        }

        public object Clone()
        {
            return new AxisModel(Id, Text, Unit) { Visible = Visible };
        }
    }
}
