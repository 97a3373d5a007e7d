// ReSharper disable CheckNamespace
namespace System.Runtime.CompilerServices
// ReSharper restore CheckNamespace
{
  // Fields the nullable attribute constructors in NullableAttributes.cs store their flags in.
  internal sealed partial class NullableAttribute
  {
    public readonly byte[] NullableFlags;
  }

  internal sealed partial class NullableContextAttribute
  {
    public readonly byte Flag;
  }
}
