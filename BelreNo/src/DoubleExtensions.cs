/*
 * Provides a Clamp extension that limits a double to a range.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace BelreNo
{
    public static class DoubleExtensions
    {
        public static double Clamp(this double self, double min, double max)
        {
            // Max lifts values below min and Min lowers values above max, so 5.Clamp(0, 3) gives 3
            // and -2.Clamp(0, 3) gives 0; if min exceeds max the result is always max.
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
