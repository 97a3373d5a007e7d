/*
 * Runs report definition scripts through BatchEvaluator against a small in-memory result, then
 * checks how values reach RTF and HTML reports, how statements and functions evaluate and format,
 * and how script errors are logged without stopping the run. CreateResult supplies the environment
 * variables and point tables the scripts read. Run evaluates a script and exposes
 * FormattedVariableValues; the RTF report takes that evaluator, while HtmlReport runs the
 * definition itself. Further tests cover path lookup in result items read from XML, cycle event
 * parameters and the static work directory settings.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Solrato.Platform20.Text.RTFReportGenerator;
using Solrato.Platform20.Text.RTFReportGenerator.Html;
using Xunit;
using RtfReportDocument = Solrato.Platform20.Text.RTFReportGenerator.RtfReport;

namespace Solrato.Tests.RtfReport
{
    /// <summary>
    /// Report definitions (.brd scripts) run against result data and fill RTF and HTML templates.
    /// </summary>
    public class RtfReportTests
    {
        /// <summary>
        /// The shared script reads Operator (Ann), sets two decimals and fetches Resp where Cycle
        /// is 2, which is 20.25. Since 20.25 &gt; 20, it sets Level to high.
        /// </summary>
        private const string Definition =
            "Op = GetEnv(\"Operator\")\n" +
            "FORMAT = 0.00\n" +
            "R = GetRPTItem(\"Resp\", 1, \"Cycle\", 2)\n" +
            "IF R > 20 THEN\n" +
            "Level = \"high\"\n" +
            "ELSE\n" +
            "Level = \"low\"\n" +
            "ENDIF\n";

        /// <summary>
        /// The result fixture has two environment variables and a tab-separated report point table
        /// with two rows of Cycle, Fc and Resp. It also has an area table with only a Cycle header
        /// and no rows.
        /// </summary>
        private static ResultFile CreateResult()
        {
            var result = new ResultFile();
            result.LoadEnvironmentVariables("Operator=Ann\nTemp=25\n");
            result.ReportPointTable = new ReportPointTable();
            result.ReportPointTable.InitializeTable("Cycle\tFc\tResp");
            result.ReportPointTable.AddTableRow("1\t2\t10.5");
            result.ReportPointTable.AddTableRow("2\t2\t20.25");
            result.AreaPointTable = new ReportPointTable();
            result.AreaPointTable.InitializeTable("Cycle");
            return result;
        }

        /// <summary>
        /// Evaluates the whole script in one call; logFileName, when given, receives the script's
        /// error lines.
        /// </summary>
        private static BatchEvaluator Run(string definition, string logFileName = null)
        {
            var evaluator = new BatchEvaluator(new StringReader(definition), CreateResult()) { LogFileName = logFileName };
            evaluator.Run();
            return evaluator;
        }

        /// <summary>
        /// Swaps in the invariant culture around the call so decimals render with a point, as in
        /// 20.25. The finally block restores the previous culture even when the call throws.
        /// </summary>
        private static T WithInvariantCulture<T>(Func<T> action)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                return action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // Needs an X display for the RichTextBox (xvfb-run, as the CI runs the tests).
        [Fact]
        public void RtfReport_FillsTemplateWithDefinitionValues()
        {
            const string template = @"{\rtf1\ansi{\fonttbl\f0\fswiss Arial;}\f0\pard Operator $(Op): $(R) is $(Level), $(Nope)\par}";

            // The report is disposable, and building it inside the invariant culture keeps the
            // 20.25 formatting.
            using (var report = WithInvariantCulture(() => new RtfReportDocument(template, false, "Run 1", Run(Definition))))
            {
                // $(Nope) has no value in the definition and appears as #NA in the RTF report.
                Assert.Contains("Operator Ann: 20.25 is high, #NA", report.Text);
                Assert.Contains("20.25", report.RtfText);
                Assert.DoesNotContain("$(", report.RtfText);
                // Every placeholder is replaced in the RTF output, including the unknown one,
                // which is also listed as missing.
                Assert.Equal(new[] { "Nope" }, report.GetAllMissingVariables());
            }
        }

        [Fact]
        public void HtmlReport_FillsTemplateWithDefinitionValues()
        {
            // The template joins the stylesheet header, a custom style and the template header,
            // followed by a body with known, unknown and unterminated placeholders.
            var template = HtmlReportTemplate.StyleSheetHeader + ".v { color: red; }" + HtmlReportTemplate.TemplateHeader +
                           "<p class=\"v\">$(Op): $(R) $(Level) $(Nope)</p> $(Open";
            var report = new HtmlReport(Definition, template, CreateResult());
            var log = new ReportTemplateLog();

            var html = WithInvariantCulture(() => report.GenerateFinalReportHtml(log));

            // Unlike the RTF report, the HTML report turns an unknown variable into #MISSING and
            // leaves the unterminated $(Open untouched.
            Assert.Contains("<p class=\"v\">Ann: 20.25 high #MISSING</p> $(Open", html);
            Assert.Contains(".v { color: red; }", html);
            // The log lists used variables in template order and keeps missing and unterminated
            // ones apart.
            Assert.Equal(new[] { "Op", "R", "Level" }, log.UsedVariables.Select(v => v.Variable));
            Assert.Equal("Nope", log.MissingVariables.Single().Variable);
            Assert.Single(log.UnterminatedVariables);
        }

        /// <summary>
        /// Worked cases: Temp 25 × 2 gives 50. Both rows have Fc 2, and asking for the 2nd match
        /// gives 20.25. FORMAT applies to a string only with the c flag, so "7" stays 7 under 0.0
        /// and becomes 7.0 under c 0.0. The loop adds 10 + 7 + 4 + 1 = 22. Mid counts from 1. Count
        /// 2 plus Sum 12 gives 14.
        /// </summary>
        [Theory]
        [InlineData("T = GetEnv(\"Temp\") * 2", "T", "50")]
        [InlineData("R = GetRPTItem(\"Resp\", 2, \"Fc\", 2)", "R", "20.25")]
        [InlineData("FORMAT = 0.00\nX = 3", "X", "3.00")]
        [InlineData("FORMAT = 000.0\nX = 2.5", "X", "002.5")]
        [InlineData("FORMAT = c 0.0\nX = \"7\"", "X", "7.0")]
        [InlineData("FORMAT = 0.0\nX = \"7\"", "X", "7")]
        [InlineData("IF GetEnv(\"Temp\") > 30 THEN\nH = \"hot\"\nELSE\nH = \"cool\"\nENDIF", "H", "cool")]
        [InlineData("S = 0\nFOR i = 10 TO 1 STEP -3\nS = S + i\nNEXT i", "S", "22")]
        [InlineData("X = Mid(\"abcdef\", 2, 3)", "X", "bcd")]
        [InlineData("A(1,2) = 5\nA(2,1) = 7\nB = A(2,1) + A(1,2)", "B", "12")]
        [InlineData("A(1) = 5\nA(2) = 7\nN = Count(A) + Sum(A)", "N", "14")]
        [InlineData("X = IsNA(GetRunData(\"RunningBuffer\"))", "X", "True")]
        public void Run_AssignsFormattedValues(string definition, string variable, string expected)
        {
            // Formatted output depends on the culture, so the run happens under the invariant one.
            var evaluator = WithInvariantCulture(() => Run(definition));

            Assert.Equal(expected, evaluator.FormattedVariableValues[variable].Value);
        }

        /// <summary>
        /// Each failing statement writes one line prefixed with &gt; to the log, and evaluation
        /// carries on with the next statement.
        /// </summary>
        [Theory]
        [InlineData("IF 1 THEN\nA = 1\nENDIF", "Error: The condition must give a boolean result, either True or False")]
        [InlineData("IF 1 > 0 THEN\nA = 1", "Error: Missing ENDIF command")]
        [InlineData("ENDIF", "Error: ENDIF without IF")]
        [InlineData("FOR i = 1 5\nNEXT", "Error: FOR command without required TO")]
        [InlineData("FOR i = 1 TO 3 STEP 0\nNEXT", "Exception: ForLoopStepValueIsZero")]
        [InlineData("FOO bar", "Error: Unrecognized command")]
        [InlineData("FORMAT = 0.00 bogus", "Exception: Invalid format flag: BOGUS")]
        [InlineData("X = GetEnv(\"Nope\")", "Error: Missing environment variable Nope")]
        [InlineData("X = GetRPTItem(\"Nope\", 1, \"Cycle\", 2)", "Error: Invalid column name 'Nope'")]
        [InlineData("X = GetRPTItem(\"Resp\", 1, \"Cycle\", 2, \"Fc\")", "Error: OddNumberOfParametersNotAllowed")]
        [InlineData("X = Unknown + 1", "Error: Value not available")]
        [InlineData("X = Mid(\"abc\", 5)", "Error: Mid position (5) > text length (3)")]
        [InlineData("A(1) = 5\nX = A(1,2)", "Error: Array has 1 dimensions, 2 was specified.")]
        [InlineData("X = Count(Q)", "Error: Q is not an array variable")]
        public void Run_LogsScriptErrorsAndGoesOn(string definition, string expectedLogLine)
        {
            // A unique temporary log per case keeps runs from reading each other's lines; the
            // finally block deletes it.
            var logFile = Path.Combine(Path.GetTempPath(), "RtfReportTests_" + Guid.NewGuid().ToString("N") + ".log");
            try
            {
                // The appended Done = 1 statement shows that evaluation went on past the failing
                // one.
                var evaluator = Run(definition + "\nDone = 1", logFile);

                Assert.Contains(">" + expectedLogLine, File.ReadAllLines(logFile));
                Assert.True(evaluator.FormattedVariableValues.Contains("Done"));
            }
            finally
            {
                File.Delete(logFile);
            }
        }

        [Fact]
        public void ResultItemReadFromXml_ChildReachesItsAncestors()
        {
            var document = new XmlDocument();
            // A three-level tree: Base holds Analyte, which holds Peak, and a FileName leaf sits
            // beside Analyte.
            document.LoadXml("<result name=\"Base\" value=\"\" type=\"string\">" +
                             "<result name=\"Analyte\" value=\"\" type=\"string\"><result name=\"Peak\" value=\"62.36\" type=\"double\" /></result>" +
                             "<result name=\"FileName\" value=\"a.txt\" type=\"string\" /></result>");
            var root = new ResultItem(document);

            // Lookup paths are relative to the item asked and separated by backslashes.
            ResultItem peak = root.GetResultItem(@"Analyte\Peak");

            Assert.Equal(@"\Base\Analyte\Peak", peak.Path);
            Assert.Same(root, peak.Root);
            // From Peak, each .. climbs one level, first to Analyte and then to Base, where
            // FileName resolves to the same instance the root finds.
            Assert.Same(root.GetResultItem("FileName"), peak.GetResultItem(@"..\..\FileName"));
        }

        [Fact]
        public void CycleEventLog_ParameterOfAnEventWithoutParametersIsNotFound()
        {
            // Event 7 carries no parameter text, while event 8 does.
            var log = new CycleEventLog("2\nf2500;7;\nf2600;8;a1\n");

            // Asking event 7 for parameter a throws a typed exception, while the token variant
            // reports the same failure as an error token.
            var exception = Assert.Throws<RtfReportException>(() => log.GetEventParameter(7, 1, 'a'));
            Assert.Equal(RtfReportExceptionType.CycleEventParameterNotFound, exception.ExceptionType);
            Assert.True(log.GetEventParameterToken(7, 1, 'a').IsError());
        }

        [Fact]
        public void WorkDirectorySetToNull_ReturnsToTheConfiguredFolderWithTheDefaultLog()
        {
            // WorkDirectory and DefaultLogFileName are static, so both are saved here and restored
            // in finally to leave other tests unaffected.
            string workDirectory = BatchEvaluator.WorkDirectory;
            string defaultLog = BatchEvaluator.DefaultLogFileName;
            try
            {
                string otherFolder = Path.Combine(Path.GetTempPath(), "RtfReportTests_" + Guid.NewGuid().ToString("N"));
                BatchEvaluator.DefaultLogFileName = Path.Combine(otherFolder, Path.GetFileName(defaultLog));
                BatchEvaluator.WorkDirectory = otherFolder;

                // Setting null is expected to restore both the configured folder and the default
                // log name that was moved along with it.
                BatchEvaluator.WorkDirectory = null;

                Assert.Equal(workDirectory, BatchEvaluator.WorkDirectory);
                Assert.Equal(defaultLog, BatchEvaluator.DefaultLogFileName);
            }
            finally
            {
                BatchEvaluator.WorkDirectory = workDirectory;
                BatchEvaluator.DefaultLogFileName = defaultLog;
            }
        }
    }
}
