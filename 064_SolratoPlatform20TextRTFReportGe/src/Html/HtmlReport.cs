/*
 * Ties a report definition, whose evaluator computes variable values, to an HTML template, and
 * produces the final HTML by running the evaluator and substituting $(name) placeholders in the
 * template's full HTML. Most properties pass straight through to these two owned objects, so
 * setting Template or ImportedStyleSheet here changes what FullHtmlTemplate returns. Saving writes
 * definition and template to separate streams or files and loading reads them back; Load(filePath)
 * finds the files by extension next to the given path.
 */
using System;
using System.IO;

using Solrato.Platform20.Text.RTFReportGenerator.Html;

namespace Solrato.Platform20.Text.RTFReportGenerator.Html
{
	public class HtmlReport
	{
		private readonly HtmlReportTemplate _template;
		private readonly ReportDefinition _definition;
		
		public CssStyleSheet StyleSheet => _template.StyleSheet;

		public string FullTemplateStyleSheet => _template.StyleSheetString;

		public string FullHtmlTemplate => _template.FullHtml;

		public string ImportedStyleSheet
		{
			get => StyleSheet.ImportedStyleSheet;
			set => StyleSheet.ImportedStyleSheet = value;
		}

		public string Template
		{
			get => _template.Template;
			set => _template.Template = value;
		}

		/// <summary>
		/// GenerateFinalReportHtml without an evaluator runs this one.
		/// </summary>
		public BatchEvaluator Evaluator => _definition.EvaluationContext;

		public IResult Results
		{
			get => _definition.Result;
			set => _definition.Result = value;
		}

		public String Definition
		{
			get => _definition.Definition;
			set => _definition.Definition = value;
		}

		/// <summary>
		/// Empty definition and template with no results; both can be filled in later through the
		/// properties.
		/// </summary>
		public HtmlReport()
			: this(string.Empty, string.Empty, null)
		{ }

		public HtmlReport(string definition, string template, IResult results)
			: this(new ReportDefinition(definition, results), new HtmlReportTemplate(template))
		{ }

		public HtmlReport(ReportDefinition definition, HtmlReportTemplate template)
		{
			_template = template;
			_definition = definition;
		}

		public string GenerateFinalReportHtml(ReportTemplateLog log)
		{
			var evaluator = Evaluator;
			// Run has to come first, since the replacer reads the values the evaluator has
			// formatted.
			evaluator.Run();

			return GenerateFinalReportHtml(evaluator, log);
		}

		/// <summary>
		/// Uses the evaluator as passed without calling Run, so it must already hold the formatted
		/// variable values.
		/// </summary>
		public string GenerateFinalReportHtml(BatchEvaluator evaluator, ReportTemplateLog log)
		{
			// "$" makes placeholders take the form $(name); they are replaced in the complete
			// HTML, style sheet included.
			var variableReplacer = new VariableReplacer("$");
			var res = variableReplacer.Replace(FullHtmlTemplate, evaluator, log);

			return res;
		}

		#region Serialization

		public void SaveTemplate(Stream stream)
		{
			_template.Save(stream);
		}

		public void SaveDefinition(Stream stream)
		{
			_definition.Save(stream);
		}

		/// <summary>
		/// FileMode.Create makes both files new or truncates existing ones; the definition is
		/// written before the template.
		/// </summary>
		public void Save(string definitionFile, string templateFile)
		{
			using (var definitionStream = File.Open(definitionFile, FileMode.Create))
			using (var templateStream = File.Open(templateFile, FileMode.Create))
				Save(definitionStream, templateStream);
		}

		public void Save(Stream definitionStream, Stream templateStream)
		{
			SaveDefinition(definitionStream);
			SaveTemplate(templateStream);
		}

		/// <summary>
		/// Writes only the definition to a new or truncated file and disposes the stream
		/// afterwards.
		/// </summary>
		public static void SaveDefinition(string fileName, HtmlReport report)
		{
			using (var fs = new FileStream(fileName, FileMode.Create))
				report._definition.Save(fs);
		}

		/// <summary>
		/// Writes only the template to a new or truncated file and disposes the stream afterwards.
		/// </summary>
		public static void SaveTemplate(string fileName, HtmlReport report)
		{
			using (var fs = new FileStream(fileName, FileMode.Create))
				report._template.Save(fs);
		}

		/// <summary>
		/// Files open read-only but not shared for writing; both must exist.
		/// </summary>
		public static HtmlReport Load(string definitionFilePath, string templateFilePath, IResult result)
		{
			using (var definitionStream = new FileStream(definitionFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (var templateStream = new FileStream(templateFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
				return Load(definitionStream, templateStream, result);
		}

		public static HtmlReport Load(Stream definitionStream, Stream templateStream, IResult result)
		{
			return new HtmlReport(
				ReportDefinition.LoadDefinition(definitionStream, result),
				HtmlReportTemplate.LoadTemplate(templateStream));
		}

		public static HtmlReport Load(string filePath)
		{
			if (filePath == null)
				throw new ArgumentNullException("filePath");

			if (string.IsNullOrWhiteSpace(filePath))
				throw new ArgumentException("Supplied path is empty or null.", "filePath");

			// A bare file name has no directory part and is rejected here.
			var dir = Path.GetDirectoryName(filePath);
			if (string.IsNullOrWhiteSpace(dir))
				throw new ArgumentException("Supplied path is not valid.", "filePath");

			// The extension is dropped and the sibling paths are built from the rest: for
			// C:\r\rep.xyz they are C:\r\rep.brd, C:\r\rep.brt and C:\r\rep.blr.
			filePath = Path.Combine(dir, Path.GetFileNameWithoutExtension(filePath));
			var resultFilePath = filePath + ".blr";
			// The result file is optional; without it the report loads with null results.
			return Load(filePath + ".brd", filePath + ".brt", File.Exists(resultFilePath) ? new ResultFile(resultFilePath) : null);
		}

		#endregion Serialization
	}
}
