/*
 * Inclusive row and column bounds of one parsed cell range.
 */
namespace Melvolin.DataInput.Client
{
    struct MakeRange
    {
        public int rowStart;
        public int rowEnd;
        public int colStart;
        public int colEnd;
    }
}
