/*
 * Evaluates a * (x + z)^pow + b * x + c. The int overload casts the result, truncating toward
 * zero.
 */
using UnityEngine;

public class MathUtils {

	public static int QuadFunc(int a, int b, int c, int x, int z, int pow){
		// Example: a=2, b=1, c=0, x=1, z=1, pow=2 gives 2*4 + 1 + 0 = 9.
		return (int) ((a * Mathf.Pow (x+z, pow)) +(b * x) + c);
	}

	public static float QuadFunc(float a, float b, float c, float x, float z, int pow){
		return (a * Mathf.Pow (x+z, pow)) +(b * x) + c;
	}

}
