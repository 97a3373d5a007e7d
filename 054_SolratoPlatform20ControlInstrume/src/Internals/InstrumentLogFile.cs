/*
 * Accumulates log text in a buffer guarded by a lock on the instance, and uses Dirty to track
 * whether the text changed since the last backup read or clear.
 */
using System.Text;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
   internal class InstrumentLogFile:IBackupSource
   {
      private StringBuilder _data = new StringBuilder();

      public bool Dirty { get; set; }
      public string Text
      {
         get
         {
            lock (this)
            {
               return _data.ToString();
            }
         }
         set
         {
            lock (this)
            {
               _data.Clear();
               _data.Append(value);
               Dirty = true;
            }
         }
      }

      public void AddLine(string line)
      {
         lock (this)
         {
            _data.AppendLine(line);
            Dirty = true;
         }
      }

      /// <summary>
      /// Dirty is reset inside the same lock as the read, so any line added afterwards marks the
      /// log dirty again for the next backup.
      /// </summary>
      public string GetBackupData()
      {
         lock (this)
         {
            Dirty = false;
            return _data.ToString();
         }
      }

      public void Clear()
      {
         lock (this)
         {
            Dirty = false;
            _data.Clear();
         }
      }
   }
}
