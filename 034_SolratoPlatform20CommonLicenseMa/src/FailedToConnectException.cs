/*
 * An exception type that adds no members to the ones it inherits from Exception.
 */
using System;

namespace Solrato.Platform20.Common.LicenseManager {
    public class FailedToConnectException : Exception {}
}
