/*
 * When xx is set, draws a white gizmo line five units along the local player's direction, once the
 * one-second delayed Start has fetched that player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyDebugger : MonoBehaviour
{
    public int id;

    Player p;

    public bool xx;
    
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);

        p = GameManager.instance.myPlayer;
    }

    private void OnDrawGizmos()
    {

        if (xx == false) return;

        if (p == null) return;
        Gizmos.color = Color.white;

        Gizmos.DrawLine(transform.position, transform.position + p.direction.normalized * 5);
    }
}
