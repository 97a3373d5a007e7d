/*
 * Pairs a configuration string with an integer default value.
 */
namespace Solrato.Platform20.Control.ToolDriver.Models
{
    public class Upload
    {
        public string Configuration { get; set; }
        public int DefaultValue { get; set; }
    }
}
