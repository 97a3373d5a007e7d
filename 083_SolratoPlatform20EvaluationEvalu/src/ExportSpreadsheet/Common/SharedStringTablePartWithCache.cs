/*
 * Appends strings to a shared string table, saving after each one, and caches each text's index so
 * lookups skip the table. Null counts as empty text.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common
{
	using System;
	using System.Collections.Generic;
	using DocumentFormat.OpenXml.Packaging;
	using DocumentFormat.OpenXml.Spreadsheet;

	class SharedStringTablePartWithCache
	{
		private readonly SharedStringTablePart _part;
		private readonly Dictionary<string, int> _cache;

		public SharedStringTablePartWithCache(SharedStringTablePart part)
		{
			_part = part;

			_cache = new Dictionary<string, int>(StringComparer.Ordinal);
		}

		public int AppendChildAndSave(string text)
		{
			return AppendChildAndSaveTextNotNull(text ?? String.Empty);
		}

		private int AppendChildAndSaveTextNotNull(string text)
		{
			_part.SharedStringTable.AppendChild(new SharedStringItem(new Text(text)));
			_part.SharedStringTable.Save();

			// The index is the cache count, so it matches the item's table position only while
			// every item goes through this instance. A repeated text makes Add throw.
			int count = _cache.Count;
			_cache.Add(text, count);
			return count;
		}

		public int GetIndex(string text)
		{
			return GetIndexTextNotNull(text ?? String.Empty);
		}

		private int GetIndexTextNotNull(string text)
		{
			int index;
			if (!_cache.TryGetValue(text, out index))
				return -1;

			return index;
		}
	}
}
