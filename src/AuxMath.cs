/*
 * Solves ax² + bx + c = 0 with the quadratic formula, returning both real roots, or null when the
 * discriminant is negative.
 */
using UnityEngine;

public class AuxMath {
    public static float[] SolveOrder2Poly( float a, float b, float c ) {
        float disc = b*b - 4*a*c;
        if ( disc >= 0 ) {
            float[] roots = new float[2];
            float divider = 1f/(2*a);
            disc = Mathf.Sqrt(disc);
            // roots[0] takes the +sqrt branch: for a=1, b=-3, c=2, disc is 1, giving roots 2 and
            // 1.
            roots[0] = (-b + disc)*divider;
            roots[1] = (-b - disc)*divider;
            return roots;
        }
        return null;
    }
    
    public static float[] Order2PolyFromPoints(Vector2 p1, Vector2 p2) {
        return null;
    }
}
