/*
 * Stores a snake's path as a singly linked list of Points, with the newest position at head. New
 * points come from a free list that hangs off the sentinel poolPoint, and truncated points go back
 * onto it. This lets the path grow and shrink without allocating a new object for each point.
 */
using UnityEngine;

public class PathInsatia
{
    Point poolPoint;
    public GameObject pointVisual;
    public Point head;
    Point tempPoint;

    float minPointDistance = 0.6f;

    public PathInsatia()
    {
        poolPoint = new Point();
    }

    public void addPointToHead(Vector3 pos)
    {
        if (head != null)
        {
            float distance = (head.position - pos).sqrMagnitude;
            // Squared distances are compared to avoid a square root: a position 0.5 away gives
            // 0.25, which is less than 0.36, so it is dropped.
            if (distance < minPointDistance * minPointDistance)
                return;
        }

        tempPoint = getPathPoint();
        tempPoint.position = pos;

        if (head == null)
        {
            head = tempPoint;
        }
        else
        {
            tempPoint.nextPoint = head;
            head = tempPoint;
        }
    }

    /// <summary>
    /// Cuts the list after toDelete and recycles every following point, starting from the tail;
    /// recursion depth grows with the length of the cut tail.
    /// </summary>
    public void deletePoint(Point toDelete)
    {
        if (toDelete != null && toDelete.nextPoint != null)
        {
            deletePoint(toDelete.nextPoint);
            deletePathPoint(toDelete.nextPoint);
            toDelete.nextPoint = null;
        }
    }

    public Point getPathPoint()
    {
        // poolPoint itself is never handed out; only the chain after it is the free list.
        if (poolPoint.nextPoint != null)
        {
            Point returnP = poolPoint.nextPoint;

            if (poolPoint.nextPoint.nextPoint != null)
                poolPoint.nextPoint = poolPoint.nextPoint.nextPoint;
            else
                poolPoint.nextPoint = null;

            return returnP;
        }
        else
            return new Point();
    }

    public void deletePathPoint(Point toDelete)
    {
        // Returned points are pushed onto the front of the free list.
        toDelete.nextPoint = poolPoint.nextPoint;
        poolPoint.nextPoint = toDelete;
    }
}
