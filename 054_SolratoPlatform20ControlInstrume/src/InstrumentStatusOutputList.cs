/*
 * Splits multi-line status text into key/value items and skips empty lines. With toLower set, each
 * whole line is lowercased in the current culture before parsing. Example: "A=1\r\n\r\nB" gives
 * the items A/1 and B/empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    internal class InstrumentStatusOutputList
    {
        internal InstrumentStatusOutputList(String text, bool toLower = false)
        {
            Items = new List<InstrumentStatusOutput>();
            // CRLF is listed before LF, so a Windows line end is taken whole and no carriage
            // return stays on the value.
            string[] resultSubStrings = text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string resultSubString in resultSubStrings)
            {
                if (toLower)
                {
                    Items.Add(new InstrumentStatusOutput(resultSubString.ToLower(CultureInfo.CurrentCulture)));
                }
                else 
                {
                    Items.Add(new InstrumentStatusOutput(resultSubString));
                }
            }
        }

        internal List<InstrumentStatusOutput> Items { get; private set; }
    }
}
