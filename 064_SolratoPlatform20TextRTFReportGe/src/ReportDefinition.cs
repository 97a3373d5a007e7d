using System.IO;
using System.Text;


namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Contains a report definition and can run it.
	/// </summary>
	public class ReportDefinition
	{
		#region properties
		/// <summary>
		/// The text of the report definition.
		/// </summary>
		public string Definition
		{
			get { return _definition; }
			set
			{
				// Null is stored as an empty string so the getter never returns null.
				_definition = value ?? string.Empty;
			}
		}
		private string _definition;

		/// <summary>
		/// The result file that the report definition work on.
		/// </summary>
		public IResult Result
		{
			get { return _result; }
			set { _result = value; }
		}
		private IResult _result;
		#endregion properties


		/// <summary>
		/// The current run-time evaluation context of the report definition.
		/// The absence of a proper restart or renew functionality in the BatchEvalutor makes
		/// this necessary.
		/// </summary>
		public BatchEvaluator EvaluationContext
		{
			// Each access builds a new BatchEvaluator from the current text, so two reads give two
			// separate contexts.
			get
			{
				// The definition is encoded as UTF-8, matching the StreamReader's default
				// decoding.
				using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(Definition)))
				{
					return new BatchEvaluator(new StreamReader(memoryStream), Result);
				}
			}
		}


		/// <summary>
		/// Create a report definition with empty definition and no result file.
		/// </summary>
		public ReportDefinition()
			: this(string.Empty)
		{
		}
		/// <summary>
		/// Create a report definition with specified definition and no result file.
		/// </summary>
		public ReportDefinition(string definition)
			: this(definition, null)
		{
		}
		/// <summary>
		/// Create a report definition with specified definition and result file.
		/// </summary>
		public ReportDefinition(string definition, IResult result)
		{
			// This constructor stores null as given; only the setter turns null into an empty
			// string.
			_definition = definition;
			_result = result;
		}


		/// <summary>
		/// Save the report definition to the specified stream.
		/// </summary>
		public void Save(Stream stream)
		{
			// The writer is flushed but not disposed, so the caller's stream stays open.
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(Definition);
			writer.Flush();
		}
		/// <summary>
		/// Load the report definition from the specified stream.
		/// </summary>
		public static ReportDefinition LoadDefinition(Stream stream, IResult result)
		{
			// The reader is not disposed, leaving the stream open for the caller.
			StreamReader reader = new StreamReader(stream);
			return new ReportDefinition(reader.ReadToEnd(), result);
		}
	}
}
