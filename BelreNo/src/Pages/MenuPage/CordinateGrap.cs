/*
 * Holds a pair of float coordinates that the constructor sets and the public setters can change
 * afterwards.
 */
namespace BelreNo.Pages.MenuPage
{
    public class CordinateGrap
    {
        public float X { get; set; }
        public float Y { get; set; }

        public CordinateGrap(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}
