/*
 * Fixed constants: rows 1 to 252, 136 pixels, one AD sub-row and 24 AD counts, plus one integer
 * field.
 */
#pragma warning disable 1591


namespace DipCheck
{
    public partial struct test
    {
       public const int firstRow = 1;
       public const int lastRow = 252;
       public const int pixels = 136;
       public const int adSubRows = 1;
       public const int adCount = 24;
       public int xxx;

    }
}
