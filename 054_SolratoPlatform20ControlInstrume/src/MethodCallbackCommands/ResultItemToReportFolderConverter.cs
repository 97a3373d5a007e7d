/*
 * Turns a tree of ResultItem into a ReportFolder tree. Each item with subitems becomes a nested
 * folder, and each item whose value is not null-equivalent becomes a ReportValue in its parent's
 * folder. Values keep their type where possible: numbers and booleans pass through as they are.
 * Other tokens become numbers when they parse in the invariant culture, and strings otherwise.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Text.RTFReportGenerator;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
	public static class ResultItemToReportFolderConverter
	{
		#region Implementation
		internal static ReportValue CreateReportValue(ResultItem source)
		{
			var type = source.Value.DataType;
			switch (type)
			{
				case TokenDataTypes.NumericData:
					return new ReportValue(source.Name, source.Value.GetNumber(NumberFormatInfo.InvariantInfo));

				case TokenDataTypes.BooleanData:
					return new ReportValue(source.Name, source.Value.GetBoolean());

				default:
					double doubleValue;
					if (source.Value.TryGetNumber(out doubleValue, NumberFormatInfo.InvariantInfo))
					{
						return new ReportValue(source.Name, doubleValue);
					}
					return new ReportValue(source.Name, source.Value.GetString(NumberFormatInfo.InvariantInfo));
			}
		}

		/// <summary>
		/// Null, error, NA and blank-string tokens count as no value and are left out of the
		/// report.
		/// </summary>
		internal static bool IsNullEquvivalentToken(Token token)
		{
			if (token == null)
			{
				return true;
			}

			if (token.IsError() || token.IsNA())
			{
				return true;
			}

			if (token.IsString() && string.IsNullOrWhiteSpace(token.GetString()))
			{
				return true;
			}
			return false;
		}

		internal static ReportFolder Convert(bool isRoot, ResultItem source)
		{
			// Only the root adds its own value here; a nested item's value is added by its
			// parent's loop below, so it is not added twice.
			var folder = new ReportFolder(source.Name);

			//Check if either the parent has non empty value and add it as a reportvalue
			if (isRoot && !IsNullEquvivalentToken(source.Value))
			{
				folder.AddValue(CreateReportValue(source));
			}

			//iterate through all child results items
			foreach (var child in source.Subitems)
			{
				//inside loop for child, we launch conversion of friends before them
				if (child.Subitems.Count > 0)
				{
					// An item with subitems gets a subfolder here, and also, if it has a value, a
					// value entry in this folder.
					folder.AddFolder(Convert(false, child));
				}

				if (!IsNullEquvivalentToken(child.Value))
				{
					folder.AddValue(CreateReportValue(child));
				}
			}

			return folder;
		}

		public static ReportFolder Convert(ResultItem source)
		{
			return Convert(true, source);
		}
		#endregion
	}
}
