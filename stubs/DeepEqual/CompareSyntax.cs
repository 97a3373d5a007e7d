// Small stand-in for the unserved DeepEqual library: a prepared comparison with ignored properties,
// run by CompareNETObjects (public properties and fields, any depth, object types not required to match).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using KellermanSoftware.CompareNetObjects;

namespace DeepEqual.Syntax
{
    public class CompareSyntax<TActual, TExpected>
    {
        private readonly TActual _actual;
        private readonly TExpected _expected;
        private readonly List<Tuple<Type, string>> _ignored = new List<Tuple<Type, string>>();

        public CompareSyntax(TActual actual, TExpected expected)
        {
            _actual = actual;
            _expected = expected;
        }

        public CompareSyntax<TActual, TExpected> IgnoreSourceProperty(Expression<Func<TActual, object>> property)
        {
            return IgnoreProperty(property);
        }

        public CompareSyntax<TActual, TExpected> IgnoreProperty<T>(Expression<Func<T, object>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            var member = body as MemberExpression ?? throw new ArgumentException("Expression must name a property.", nameof(property));
            _ignored.Add(Tuple.Create(typeof(T), member.Member.Name));
            return this;
        }

        public bool Compare()
        {
            return Run().AreEqual;
        }

        public void Assert()
        {
            var result = Run();
            if (!result.AreEqual)
            {
                throw new DeepEqualException("Comparison Failed: The following differences were found:" + Environment.NewLine + result.DifferencesString);
            }
        }

        private ComparisonResult Run()
        {
            var config = new ComparisonConfig { IgnoreObjectTypes = true, MaxDifferences = 100 };
            foreach (var ignored in _ignored)
            {
                // A class name matches its derived types too; an interface is named by the classes implementing it.
                var types = ignored.Item1.IsInterface ? LoadedTypes().Where(t => !t.IsInterface && ignored.Item1.IsAssignableFrom(t)) : new[] { ignored.Item1 };
                config.MembersToIgnore.AddRange(types.Select(t => t.Name + "." + ignored.Item2));
            }

            return new CompareLogic(config).Compare(_actual, _expected);
        }

        private static IEnumerable<Type> LoadedTypes()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                foreach (var type in types)
                {
                    yield return type;
                }
            }
        }
    }
}
