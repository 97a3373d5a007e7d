// Small stand-in for the unserved DeepEqual library: the extension methods the code calls.
namespace DeepEqual.Syntax
{
    public static class ObjectExtensions
    {
        public static bool IsDeepEqual(this object actual, object expected)
        {
            return new CompareSyntax<object, object>(actual, expected).Compare();
        }

        public static void ShouldDeepEqual(this object actual, object expected)
        {
            new CompareSyntax<object, object>(actual, expected).Assert();
        }

        public static CompareSyntax<TActual, TExpected> WithDeepEqual<TActual, TExpected>(this TActual actual, TExpected expected)
        {
            return new CompareSyntax<TActual, TExpected>(actual, expected);
        }
    }
}
