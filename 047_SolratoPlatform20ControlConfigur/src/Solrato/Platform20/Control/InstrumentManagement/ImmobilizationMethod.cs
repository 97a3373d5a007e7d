using System.Xml.Linq;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement
{
  /// <summary>
  /// Represents an immobilization method
  /// </summary>
  public class ImmobilizationMethod : IImmobilizationMethod
  {
    /// <summary>
    /// Returns the immobilization XElement method.
    /// </summary>
    public XElement ImmobilizationXElementMethod { get; private set; }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="methodNode"></param>
    internal ImmobilizationMethod(XElement methodNode)
    {
      // The element is kept as it is, not parsed, so its content is only checked where
      // ImmobilizationXElementMethod is read.
      this.ImmobilizationXElementMethod = methodNode;
    }
  }
}
