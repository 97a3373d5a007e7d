/*
 * Splits one status line at its first '=' into Key and Value. With no '=', or with '=' at position
 * 0, the whole text becomes the key and Value is empty, so "=x" gives Key "=x".
 */
namespace Solrato.Platform20.Control.InstrumentManagement
{
    internal class InstrumentStatusOutput
    {
        internal InstrumentStatusOutput(string text)
        {
            int ii = text.IndexOf('=');
            if (ii >= 1)
            {
                Key = text.Substring(0, ii);
                Value = text.Substring(ii + 1, text.Length - ii - 1);
            }
            else
            {
                Key = text;
                Value = "";
            }
        }

        internal string Key { get; private set; }

        internal string Value { get; private set; }
    }
}
