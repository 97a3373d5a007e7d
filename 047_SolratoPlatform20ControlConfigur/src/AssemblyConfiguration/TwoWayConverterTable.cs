namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
	/// <summary>
	/// Class wrapping Converter Table into Two wayed transation
	/// </summary>
	/// <typeparam name="TBase"></typeparam>
	public class TwoWayConverterTable<TBase>
	{
		/// <summary>
		/// Converters go from the base type to typed values; deconverters go from typed values back
		/// to the base type.
		/// </summary>
		private readonly DeconverterTable<TBase> _setter = new DeconverterTable<TBase>();
		private readonly ConverterTable<TBase> _converter = new ConverterTable<TBase>();
		
		/// <summary>
		/// Gets the table converting typed values back into the base type.
		/// </summary>
		public DeconverterTable<TBase> Deconverters
		{
			get { return _setter; }
		}
		
		/// <summary>
		/// Gets the table converting the base type into typed values.
		/// </summary>
		public ConverterTable<TBase> Converters
		{
			get { return _converter; }
		}
	}
}
