/*
 * Adds 90 degrees and wraps with % 360, so 270 gives 0.
 */
using System.Runtime.CompilerServices;

namespace Rain
{
    public static class DoubleAngle
    {
        public static double GetNext(double a)
        {
            return (a + 90) % 360;
        }
    }
}
