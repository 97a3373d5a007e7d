/*
 * Converts a value of one enum to the member of a target enum that has the same name. MapByName
 * parses the name again on every call. MapByNameFast goes through two lock-guarded caches: one
 * EnumMapper per target type, and inside it one EnumMapping per source enum type. That mapping
 * lists the source members whose names exist in the target, next to the matching target values, so
 * later calls only search that list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon {
	public static class EnumConverter {
		/// <summary>
		/// Formats the source with the invariant culture and parses the text as TAfter, so the
		/// match is by name; an unknown name makes Enum.Parse throw ArgumentException.
		/// </summary>
		public static TAfter MapByName<TAfter>(this IConvertible before) where TAfter : struct, IConvertible {
			if(ReferenceEquals(before, null)) {
				throw new ArgumentNullException("before");
			}
			return (TAfter) Enum.Parse(typeof (TAfter), before.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Holds one mapper per target type. The dictionary is read and filled under a lock.
		/// </summary>
		private static readonly Dictionary<Type, object> Mappers = new Dictionary<Type, object>();

		public static TAfter MapByNameFast<TAfter>(this IConvertible before) where TAfter : struct, IConvertible {
			if(ReferenceEquals(before, null)) {
				throw new ArgumentNullException("before");
			}

			Type t = typeof (TAfter);
			object mapper;
			lock(Mappers) {
				if(!Mappers.TryGetValue(t, out mapper)) {
					mapper = new EnumMapper<TAfter>();
					Mappers.Add(t, mapper);
				}
			}

			return ((EnumMapper<TAfter>) mapper).Map(before);
		}

		/// <summary>
		/// One instance exists per target type, so its _mappings gains one entry for each source
		/// enum type ever converted to TTargetType.
		/// </summary>
		private class EnumMapper<TTargetType> {
			public TTargetType Map(IConvertible source) {
				Type type = source.GetType();
				object mapping;
				lock(_mappings) {
					if(!_mappings.TryGetValue(type, out mapping)) {
						mapping = CreateMapping(source);
						_mappings.Add(type, mapping);
					}
				}

				return ((EnumMapping<TTargetType>) mapping).ValueFor(source);
			}

			/// <summary>
			/// Maps up front every member of the source enum whose name is present in the target;
			/// the others are left out.
			/// </summary>
			private static EnumMapping<TTargetType> CreateMapping(IConvertible source) {
				List<IConvertible> values = Enum.GetValues(source.GetType()).Cast<IConvertible>()
					.Where(v => Enum.IsDefined(typeof(TTargetType), v.ToString(CultureInfo.InvariantCulture))).ToList();
				TTargetType[] targets = values.Select(ConvertByName).ToArray();
				return new EnumMapping<TTargetType>(values, targets);
			}

			private static TTargetType ConvertByName(IConvertible source) {
				return (TTargetType) Enum.Parse(typeof (TTargetType), source.ToString(CultureInfo.InvariantCulture));
			}

			private readonly Dictionary<Type, object> _mappings = new Dictionary<Type, object>();
		}

		private class EnumMapping<TTarget> {
			private readonly List<IConvertible> _values;
			private readonly TTarget[] _targets;

			public EnumMapping(List<IConvertible> values, TTarget[] targets) {
				_values = values;
				_targets = targets;
			}

			public TTarget ValueFor(IConvertible source) {
				// Example: a source with Red=0 and Green=1 and a target with Green=5 and Blue=6
				// give the list [Green] and the targets [5]. Green finds index 0 and returns 5,
				// while Red finds -1 and the array access throws IndexOutOfRangeException.
				return _targets[_values.IndexOf(source)];
			}
		}
	}
}
