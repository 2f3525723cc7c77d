/*
 * Extension methods that return a copy of a Vector3 with one component replaced. For example,
 * (1,2,3).Y(0) gives (1,0,3) and leaves the original unchanged.
 */
using UnityEngine;

public static class Vector {
    public static Vector3 X(this Vector3 target, float x) {
        Vector3 temp = target;
        temp.x = x; return temp;
    }
    public static Vector3 Y(this Vector3 target, float y) {
        Vector3 temp = target;
        temp.y = y; return temp;
    }
    public static Vector3 Z(this Vector3 target, float z) {
        Vector3 temp = target;
        temp.z = z; return temp;
    }
}
