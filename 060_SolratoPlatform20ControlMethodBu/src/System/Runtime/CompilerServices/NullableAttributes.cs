// ReSharper disable CheckNamespace
namespace Microsoft.CodeAnalysis
// ReSharper restore CheckNamespace
{
    using System;
    /// <summary>
    /// Marker attribute with no members. It can be placed only on type declarations, at most once
    /// each, and is not passed on to derived types.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class
        | AttributeTargets.Enum
        | AttributeTargets.Struct
        | AttributeTargets.Interface
        | AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}

// ReSharper disable CheckNamespace
namespace System.Runtime.CompilerServices
// ReSharper restore CheckNamespace
{
    #region NullableAttribute

    [AttributeUsage(
        AttributeTargets.Class
        | AttributeTargets.Property
        | AttributeTargets.Field
        | AttributeTargets.Event
        | AttributeTargets.Parameter
        | AttributeTargets.ReturnValue
        | AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
  internal sealed partial class NullableAttribute : Attribute
  {
    /// <summary>
    /// Wraps the single byte in a one-element array, so NullableFlags has the same array form
    /// whichever constructor is used; for example, 1 becomes { 1 }.
    /// </summary>
    public NullableAttribute(byte a) => NullableFlags = new byte[] { a };

    /// <summary>
    /// Keeps the caller's array reference without copying it, so later changes to that array show
    /// through.
    /// </summary>
    public NullableAttribute(byte[] a) => NullableFlags = a;
  }

  #endregion

  #region NullableContextAttribute

  [AttributeUsage(
    AttributeTargets.Class
    | AttributeTargets.Struct
    | AttributeTargets.Method
    | AttributeTargets.Interface
    | AttributeTargets.Delegate,
    AllowMultiple = false,
    Inherited = false)]
  internal sealed partial class NullableContextAttribute : Attribute
  {
    /// <summary>
    /// Stores one byte directly in Flag, while NullableAttribute stores an array from both of its
    /// constructors.
    /// </summary>
    public NullableContextAttribute(byte a) => Flag = a;
  }

  #endregion
}
