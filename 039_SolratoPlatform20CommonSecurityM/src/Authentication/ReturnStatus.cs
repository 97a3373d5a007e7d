using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication;

/// <summary>
///     A struct containing either the value true or a message.
/// </summary>
/// <remarks>Intended to pass messages to front-end projects.</remarks>
public readonly struct ReturnStatus : IEquatable<ReturnStatus>
{
    /// <summary>
    /// Null only in the default value, which therefore means success; the constructor rejects null.
    /// </summary>
    private readonly string _errorMessage;

    /// <summary>
    ///     Gets a value indicating the operation was success.
    /// </summary>
    public static ReturnStatus Success => default(ReturnStatus);

    public ReturnStatus(string error)
    {
        _errorMessage = error ?? throw new ArgumentNullException(nameof(error));
    }

    /// <summary>
    /// Empty on success, so callers never receive null.
    /// </summary>
    public string ErrorMessage => _errorMessage ?? "";

    public bool WasSuccessful => _errorMessage == null;

    public override bool Equals(object? obj)
    {
        return obj is ReturnStatus status && Equals(status);
    }

    public bool Equals(ReturnStatus other)
    {
        // Compares the message text, so success equals only another success, and failures with the
        // same text are equal.
        return ErrorMessage == other.ErrorMessage;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return 2010064793 + EqualityComparer<string>.Default.GetHashCode(ErrorMessage);
    }

    public static bool operator ==(ReturnStatus left, ReturnStatus right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(ReturnStatus left, ReturnStatus right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Lets callers test a status with a plain if statement.
    /// </summary>
    public static implicit operator bool(ReturnStatus status)
    {
        return status.WasSuccessful;
    }

    public static implicit operator string(ReturnStatus status)
    {
        return status.ErrorMessage;
    }
}
