/*
 * Formats each chunk of bytes as hex text rows and keeps every byte added, so each row starts with
 * a running byte offset that continues across AddData calls. Clear discards the stored bytes, so
 * the next row offset starts again at zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Solrato.InstrumentTerminal
{
    public class HexDump
    {
        private List<byte> _data;

        public void Clear()
        {
            _data = null;
        }

        public int Length
        {
            // Reports zero after Clear or before any data has been added.
            get { if (_data==null) { return 0; } return _data.Count(); }
        }

        private string FormatDumpLine(ArraySegment<byte> bytes)
        {
            StringBuilder dump = new StringBuilder();
            for (int i = 0; i < bytes.Count; i++)
            {
                dump.AppendFormat("{0:x02}", bytes.Array[bytes.Offset + i]);
                // A space follows every fourth byte, so a full 50-byte row shows twelve groups of
                // four bytes and then a final pair.
                if (i%4 == 3)
                {
                    dump.Append(" ");
                }
            }
            return dump.ToString();
        }


        public string AddData(byte[] data)
        {
            if (_data == null)
            {
                _data = new List<byte>();
            }
            // The offset is read before the new bytes are stored, so the first row starts where
            // the previous call ended.
            int offset = Length;

            StringBuilder lines = new StringBuilder();

            // Dump some bytes at a time.
            for (int i = 0; i < data.Length; i += 50)
            {
                ArraySegment<byte> dataSegment = new ArraySegment<byte>(data, i, Math.Min(50, data.Length - i));

                // The offset is right-aligned in six columns; for example, after 120 earlier bytes
                // the row begins "   120: ".
                lines.AppendFormat("{0,6}: ", offset);
                lines.Append(FormatDumpLine(dataSegment));
                lines.Append("\n");

                offset += dataSegment.Count;
            }

            _data.AddRange(data);

            string formattedString = lines.ToString();

            if (formattedString.EndsWith("\n"))
            {
                // Drops the newline after the last row; an empty array yields an empty string.
                formattedString = formattedString.Substring(0, formattedString.Length - 1);
            }
            return formattedString;
        }
    }
}
