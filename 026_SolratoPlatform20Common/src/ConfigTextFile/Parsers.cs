/*
 * Registry of IParser instances keyed by target type. The constructor registers parsers for the
 * built-in integer and floating types, DateTime, DateTimeOffset, TimeSpan, BigInteger, string and
 * bool. Every AddParser call also registers a comma-separated list parser for List<T> built on the
 * same element parser, so lists need no separate registration.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

namespace Solrato.Platform20.Common.ConfigTextFile
{
    public class Parsers
    {
        public Parsers()
        {
            GetStandardParsers(this);
        }

        private Dictionary<Type, object> AllParsers { get; } = new Dictionary<Type, object>();

        public void AddParser<T>(IParser<T> parser)
        {
            // Dictionary.Add throws ArgumentException for a type that is already present, so a
            // parser for int, or for any type already added, cannot be replaced.
            AllParsers.Add(typeof(T), parser);
            AllParsers.Add(typeof(List<T>), new ListParser<T>(parser));
        }

        public IParser<T> GetParser<T>()
        {
            // An unregistered type throws KeyNotFoundException. The cast only restores the static
            // type, because AddParser always stores an IParser<T> under typeof(T).
            return AllParsers[typeof(T)] as IParser<T>;
        }
  

        /// <summary>
        /// The parse method groups are given as the parser functions, and FormattableParser calls
        /// them with the invariant culture.
        /// </summary>
        private static void GetStandardParsers(Parsers parsers)
        {
            parsers.AddParser(new FormattableParser<sbyte>(sbyte.Parse));
            parsers.AddParser(new FormattableParser<short>(short.Parse));
            parsers.AddParser(new FormattableParser<int>(int.Parse));
            parsers.AddParser(new FormattableParser<long>(long.Parse));
            parsers.AddParser(new FormattableParser<byte>(byte.Parse));
            parsers.AddParser(new FormattableParser<ushort>(ushort.Parse));
            parsers.AddParser(new FormattableParser<uint>(uint.Parse));
            parsers.AddParser(new FormattableParser<ulong>(ulong.Parse));
            parsers.AddParser(new FormattableParser<float>(float.Parse));
            parsers.AddParser(new FormattableParser<double>(double.Parse));
            parsers.AddParser(new FormattableParser<DateTime>(DateTime.Parse));
            parsers.AddParser(new FormattableParser<DateTimeOffset>(DateTimeOffset.Parse));
            parsers.AddParser(new FormattableParser<TimeSpan>(TimeSpan.Parse));
            parsers.AddParser(new FormattableParser<BigInteger>(BigInteger.Parse));
            parsers.AddParser(new StringParser());
            parsers.AddParser(new BoolParser());
        }
    }
}
