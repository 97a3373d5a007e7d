/*
 * Holds the latest value for each instrument status key, parsed from semicolon-separated
 * definitions of key, type name and value. Each add stamps the item with a rising update index.
 * GetStatusDataUpdate then returns only items changed after an index the caller last saw, together
 * with the current index to pass next time. Keys and type names match without regard to case, and
 * reads return snapshots sorted by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
   public class InstrumentStatusMirror
   {
      public const char FieldSeparator = ';';

      private readonly Dictionary<string, StatusDataItem> _status = new Dictionary<string, StatusDataItem>(StringComparer.OrdinalIgnoreCase);
      private static readonly char[] FieldSeparators = new[] { FieldSeparator };
      private readonly Dictionary<string, StatusDataType> _typeMap = new Dictionary<string, StatusDataType>(StringComparer.OrdinalIgnoreCase)
                                                                     {
                                                                        {"String", StatusDataType.String},
                                                                        {"Integer", StatusDataType.Integer},
                                                                        {"Hexadecimal", StatusDataType.Hexadecimal},
                                                                        {"UInt", StatusDataType.UInt},
                                                                        {"Boolean", StatusDataType.Boolean},
                                                                        {"Double", StatusDataType.Double},
                                                                        {"ExitCode", StatusDataType.ExitCode}
                                                                     };
      /// <summary>
      /// Incremented under the lock on every successful add, so the newest item's index equals this
      /// value.
      /// </summary>
      private long _updateIndex;

      public IReadOnlyCollection<StatusDataItem> StatusData
      {
         get
         {
            var result = new List<StatusDataItem>();
            lock (this)
            {
               result.AddRange(_status.Values.OrderBy(i => i.Key));
            }
            return result;
         }
      }

      public InstrumentDataUpdate<StatusDataItem> GetStatusDataUpdate(long sinceUpdateIndex)
      {
         lock (this)
         {
            return new InstrumentDataUpdate<StatusDataItem>(_status.Values.Where(item => item.UpdateIndex > sinceUpdateIndex).OrderBy(i => i.Key), _updateIndex);
         }
      }

      internal bool TryParseAndAdd(string definition)
      {
         if (string.IsNullOrWhiteSpace(definition))
         {
            return false;
         }
         // The limit of 3 keeps any further separators in the value: "Door;Boolean;a;b" gives key
         // Door, type Boolean and value "a;b".
         var fields = definition.Split(FieldSeparators, 3);
         if (fields.Length != 3)
         {
            return false;
         }

         var key = fields[0].Trim();
         if (string.IsNullOrWhiteSpace(key))
         {
            return false;
         }

         // The type name is looked up untrimmed, so spaces around it fail the lookup. An unknown
         // type throws, while the other malformed cases return false.
         if (!_typeMap.TryGetValue(fields[1], out var type))
         {
            throw new ArgumentException("Bad type in definition: " + definition, nameof(definition));
         }

         lock (this)
         {
            _status[key] = new StatusDataItem(key, fields[2], type, DateTime.UtcNow, ++_updateIndex);
         }
         return true;
      }

      /// <summary>
      /// The update index is not reset here, so indices keep rising after a clear and callers'
      /// saved indices stay comparable.
      /// </summary>
      public void Clear()
      {
         lock (this)
         {
            _status.Clear();
         }
      }
   }
}
