/*
 * Links world positions into a singly linked chain through nextPoint.
 */
using UnityEngine;

public class Point {
    public Point nextPoint;
    public Vector3 position;
}
