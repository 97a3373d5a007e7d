/*
 * Stores an HTML report template together with an imported style sheet, and saves both as one text
 * in which a style-sheet header precedes the imported CSS and a template header precedes the
 * template. Setting Template recomputes the template-defined CSS and the HTML without its style
 * block, and FullHtml wraps that HTML and the combined CSS in a complete page. LoadTemplate and
 * the one-string constructor split a saved text back into its two parts.
 */
using System;
using System.IO;

namespace Solrato.Platform20.Text.RTFReportGenerator.Html
{
	public class HtmlReportTemplate
	{
		public const string TemplateHeader = "<--! TEMPLATE BEGINS HERE -->";
		public const string StyleSheetHeader = "<--! STYLESHEET BEGINS HERE -->";

		public CssStyleSheet StyleSheet { get; }

		private string _template;

		public string Template
		{
			get => _template;

			set
			{
				//load stylesheet from template
				_template = value;
				StyleSheet.TemplateChanged(value);
				TemplateHtml = CssStyleSheet.RemoveStyleFromTemplate(_template);
			}
		}

		public string TemplateHtml { get; private set; }

		public string TemplateDefinedStyle => StyleSheet.TemplateStyleSheet;

		public string StyleSheetString => StyleSheet.FullStyleSheet;

		public string ImportedStyleSheet
		{
			get => StyleSheet.ImportedStyleSheet;
			set => StyleSheet.ImportedStyleSheet = value;
		}

		public string FormattedSaveString => StyleSheetHeader + ImportedStyleSheet + TemplateHeader + Template;

		public string FullHtml => @"<html><head><style>" + StyleSheetString + @"</style></head><body><div class=""body""><div id=""SolratoReportFooter"" /><div id=""SolratoReportHeader"" />" + TemplateHtml + @"</div></body></html>";

		public HtmlReportTemplate()
			: this(string.Empty)
		{ }

		/// <summary>
		/// Expects the saved format; text with neither header yields an empty template and an empty
		/// imported style sheet.
		/// </summary>
		public HtmlReportTemplate(string htmlReportTemplate)
			: this(GetTemplateFromTemplateFile(htmlReportTemplate), GetStyleSheetFromTemplateFile(htmlReportTemplate))
		{ } 

		public HtmlReportTemplate(string template, string styleSheet)
		{
			// StyleSheet is created before Template is assigned, because the Template setter calls
			// StyleSheet.TemplateChanged.
			StyleSheet = new CssStyleSheet(styleSheet);
			Template = template;
		}

		public void Save(Stream stream)
		{
			// The writer is flushed but not disposed, so the caller's stream stays open.
			var fileWriter = new StreamWriter(stream);
			fileWriter.Write(FormattedSaveString);
			fileWriter.Flush();
		}

		public static string GetTemplateFromTemplateFile(string templateFile)
		{
			var start = templateFile.IndexOf(TemplateHeader, StringComparison.Ordinal);
			if (start >= 0)
			{
				return templateFile.Substring(start + TemplateHeader.Length);
			}

			return string.Empty;
		}

		public static string GetStyleSheetFromTemplateFile(string templateFile)
		{
			var start = templateFile.IndexOf(StyleSheetHeader, StringComparison.Ordinal);
			if (start < 0)
				return string.Empty;

			start += StyleSheetHeader.Length;
			// Without a template header, everything after the style-sheet header is taken as style
			// sheet.
			var end = templateFile.IndexOf(TemplateHeader, start, StringComparison.Ordinal);
			if (end >= 0)
			{
				return templateFile.Substring(start, end - start);
			}
			return templateFile.Substring(start);
		}

		public static HtmlReportTemplate LoadTemplate(Stream stream)
		{
			var reader = new StreamReader(stream);
			var s = reader.ReadToEnd();
			return new HtmlReportTemplate(s);
		}
	}
}
