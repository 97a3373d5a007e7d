using System.Xml.Linq;

namespace Solrato.Platform20.Control.Interfaces
{
	/// <summary>
	/// Including methods needed to adapt a xml-method
	/// 
	/// Is implemented by the plugins - not by actual code here
	/// </summary>
	public interface IImmobilizationMethod
	{
		/// <summary>
		/// Method to run the immobilization process
		/// </summary>
		XElement ImmobilizationXElementMethod {get;}
	}
}
