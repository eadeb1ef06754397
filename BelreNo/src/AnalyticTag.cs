/*
 * Analytics categories whose name is the category sent.
 */
namespace BelreNo
{
    public enum AnalyticTag
    {
        URL,
        Product
    }
}
