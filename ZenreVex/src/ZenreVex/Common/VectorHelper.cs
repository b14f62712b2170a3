/*
 * Scales normalVector by vector's length times the cosine of the angle between them, converting
 * the WPF angle from degrees to radians. With a unit normal this is the projection, e.g. (3,4)
 * onto (1,0) gives (3,0).
 */
using System;
using System.Windows;

namespace ZenreVex.Common
{
    public static class VectorHelper
    {
        public static Vector GetProjection(Vector vector, Vector normalVector)
        {
            return Vector.Multiply(normalVector, vector.Length * 
                                                 Math.Cos(Math.PI / 180 * 
                                                          Vector.AngleBetween(vector, normalVector)));
        }
    }
}
