/*
 * Facts about the nearest enemy gathered by one attack scan.
 */
using UnityEngine;

public class EnemyInfo
{
	public float angle;
    public float distance;
    public bool isApproaching;
    public Vector2 enemyPosition;
    public float scale;
}
