/*
 * Sort order of search results; the number is the index of the filter option chosen.
 */
namespace BelreNo.Utils.Enums
{
    public enum SortType
    {
        None,
        AscName,
        DescName,
        AscPrice,
        DescPrice,
        Popular,
        Newest
    }
}
