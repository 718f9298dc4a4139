/*
 * Extension on x1 that returns the Euclidean distance between points (x1, y1) and (x2, y2).
 */
using System;

namespace AlteDor.Utility.Classes
{
    static class CDistance
    {
        public static double DistanceTo(this double x1, double y1, double x2, double y2)
        {

            var deltaX = x2 - x1;
            var deltaY = y2 - y1;

            return Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

        }
    }
}
