/*
 * One detection entry: "First-Second" for a paired cell, or just First when Second is null, so (3,
 * 2) gives "3-2" and (1, null) gives "1".
 */
namespace Solrato.Platform20.Control.MdlGeneration
{
    public class DetectionPair
    {
        public int First { get; }
        public int? Second { get; }

        public DetectionPair(int first, int? second)
        {
            First = first;
            Second = second;
        }

        public override string ToString()
        {
            if (Second == null)
            {
                return First.ToString();
            }

            return First + "-" + Second;
        }
    }
}
