/*
 * Drives a computer-controlled player. Each frame MyUpdate runs the shared update, an attack
 * decision and a wander decision, then steers, moves the head and adds it to the path. Two timers,
 * attackDecisionTime and randomPointTime, count down by Time.deltaTime, so the decisions fire only
 * at intervals. MakeAttackDecision can set direction and inputVectorForMove and raise isOnAttack,
 * which makes MakeMoveDecision leave the input alone until the next attack tick clears the flag.
 * ForwardAngle follows TargetForward at a capped rate.
 */
using UnityEngine;

public class EnemyControl : Player
{
    private float TurnRate = 750;

    private float randomPointTime;
    private Vector3 randomPoint;

    private float attackDecisionTime;

    private Vector3 inputVectorForMove;

    /// <summary>
    /// Each instance takes the next value of the shared counter Items.IDs, incremented before use;
    /// MakeAttackDecision uses these ids to skip itself.
    /// </summary>
    public EnemyControl()
    {
        playerID = ++Items.IDs;
    }

    public override void MyStart()
    {
        isDead = false;

        // A short first delay of 0.3–0.7 s brings the first scan soon while spreading enemies'
        // scans over different frames.
        attackDecisionTime = Random.Range(0.3f, 0.7f);

        bodySize = 1;
    }

    public override void MyUpdate()
    {
        CommonUpdate();

        MakeAttackDecision();

        MakeMoveDecision();

        setPlayerDirection(inputVectorForMove);

        // Blends tempDirection into the heading with weight deltaTime*10 and renormalizes, so
        // turns are gradual; at 60 fps the weight is about 0.17.
        _direction = (_direction + tempDirection * Time.deltaTime * 10f).normalized;

        RepositionBodyParts();

        // Step length is bodySize*0.01*speedScale per frame, not scaled by frame time; with both
        // factors 1 it is 0.01 units.
        head.Position = bodyParts[0].Position + _direction * bodySize * .01f * speedScale;

        // Leaving the 0–100 square zeroes the wander timer so a new point is picked at once,
        // unless an attack is in progress.
        if (head.Position.x < 0 || head.Position.y < 0 || head.Position.x > 100 || head.Position.y > 100)
        {
            randomPointTime = 0f;
        }

        head.Position = new Vector3(Mathf.Clamp(head.Position.x, 0, 100), Mathf.Clamp(head.Position.y, 0, 100), 0f);

        previousPosition = bodyParts[0].Position;

        currentPath.addPointToHead(head.Position);

        // DeltaAngle gives the shortest signed gap, and each step is capped at TurnRate*deltaTime:
        // a 30° gap with deltaTime 0.02 caps at 15°, so half closes this frame.
        if (ForwardAngle != mod(TargetForward, 360))
        {
            float delta = Mathf.DeltaAngle(ForwardAngle, TargetForward);

            float turnSpeed = Mathf.Min(Mathf.Abs(delta), TurnRate * Time.deltaTime) * Mathf.Sign(delta);

            ForwardAngle += turnSpeed;

            ForwardAngle = mod(ForwardAngle, 360);
        }

    }

    void MakeAttackDecision()
    {
        if ((attackDecisionTime -= Time.deltaTime) <= 0f)
        {
            attackDecisionTime = Random.Range(.4f, .9f);

            // Cleared on every tick, so wandering resumes unless this tick decides again.
            isOnAttack = false;

            float minDistanceForSquare = 10f;

            EnemyInfo enemyInfo = null;

            // Keeps only the closest other head within 10 units; each hit lowers the limit, so the
            // last stored info is the nearest.
            foreach (Player enemy in GameManager.instance.allPlayers)
            {
                if (enemy.playerID == playerID) continue;

                float distanceForSquare = (enemy.head.Position - head.Position).magnitude;

                if (distanceForSquare < minDistanceForSquare)
                {
                    EnemyInfo info = new EnemyInfo();

                    info.angle = Vector2.Angle(direction, enemy.direction);
                    info.distance = distanceForSquare;
                    info.enemyPosition = enemy.head.Position;
                    info.scale = enemy.head.Scale;

                    // Vector to where the enemy head would be one unit further along its heading;
                    // shorter than the current distance means it is approaching.
                    Vector3 predictedHeadPosition = enemy.head.Position + enemy.direction.normalized - head.Position;
                    if (distanceForSquare > predictedHeadPosition.magnitude)
                    {
                        info.isApproaching = true;
                    }


                    minDistanceForSquare = distanceForSquare;

                    enemyInfo = info;
                }
            }


            Vector3 decision = Vector3.zero;

            if (enemyInfo != null)
            {

                // Same heading: aciDiger under 45 means the enemy is ahead of us, over 135 means
                // behind, and only the latter fires.
                if (enemyInfo.angle >= 0 && enemyInfo.angle < 30)
                {
                    float aciDiger = Vector2.Angle(enemyInfo.enemyPosition - (Vector2)head.Position, direction);

                    if (aciDiger < 45f)
                    {
                        aistate = EnemyAIState.ArkadanTakipEdiyor;
                    }
                    else if (aciDiger > 135f)
                    {
                        aistate = EnemyAIState.ArkadanTakipEdiliyor;

                        StartFireJoystick();

                    }

                }
                else if (enemyInfo.angle > 135)
                {
                    if (enemyInfo.isApproaching)
                    {
                        aistate = EnemyAIState.KafaKafayaGeliyor;
                        Vector2 enemyHeadPos = enemyInfo.enemyPosition - (Vector2)head.Position;

                        float aciDiger = Vector2.Angle(enemyHeadPos, direction);

                        if (aciDiger < 45f)
                        {
                            // Rotating our heading 1° counterclockwise shows which side the enemy
                            // is on; the 45° turn then goes to the other side.
                            float aci1 = Vector2.Angle(Quaternion.AngleAxis(1, Vector3.forward) * direction, enemyHeadPos);

                            if (aci1 < aciDiger)
                            {
                                decision = Quaternion.AngleAxis(Random.Range(-45, -45), Vector3.forward) * direction;
                            }
                            else
                            {
                                decision = Quaternion.AngleAxis(Random.Range(45, 45), Vector3.forward) * direction;
                            }
                        }
                    }


                }
                else if (enemyInfo.angle >= 75f && enemyInfo.angle <= 105f)
                {

                    float aciDiger = Vector2.Angle(enemyInfo.enemyPosition - (Vector2)head.Position, direction);
                    aistate = EnemyAIState.DikAciIleGeliyor;
                    if (aciDiger > 50)
                    {
                        decision = direction;
                    }
                    else
                    {
                        decision = direction;
                    }

                }


            }




            // A decision adds 0.5–1 s to the next scan, turns, fires and sets isOnAttack so
            // MakeMoveDecision stops overwriting the input.
            if (decision != Vector3.zero)
            {
                attackDecisionTime += Random.Range(.5f, 1f);
                direction = decision.normalized;
                inputVectorForMove = direction;

                StartFireJoystick();

                isOnAttack = true;

            }
        }


    }


    void MakeMoveDecision()
    {
        if (isOnAttack)
        {
            return;
        }


        if ((randomPointTime -= Time.deltaTime) <= 0)
        {
            randomPointTime = Random.Range(1, 3f);

            float maxX = 1;
            float minX = -1;
            float maxY = 1;
            float minY = -1;

            randomPoint = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY));


            Vector2 fark = new Vector2(randomPoint.x - Position.x, randomPoint.y - Position.y);

            TargetForward = Mathf.Atan2(fark.y, fark.x) * Mathf.Rad2Deg;

            // Per quadrant the Atan2 value is replaced by the counterclockwise angle from +Y:
            // (0.5, 0.5) gives 315, (−0.5, 0.5) gives 45; it stays only when a coordinate is
            // exactly zero.
            if (randomPoint.x > 0 && randomPoint.y > 0)
            {
                TargetForward = 360f - Vector2.Angle(new Vector2(0f, 1f), randomPoint);
            }
            else if (randomPoint.x < 0 && randomPoint.y > 0)
            {
                TargetForward = Vector2.Angle(new Vector2(0f, 1f), randomPoint);
            }
            else if (randomPoint.x > 0 && randomPoint.y < 0)
            {
                TargetForward = 360f - Vector2.Angle(new Vector2(0f, 1f), randomPoint);
            }
            else if (randomPoint.x < 0 && randomPoint.y < 0)
            {
                TargetForward = Vector2.Angle(new Vector2(0f, 1f), randomPoint);
            }

        }

        // Applied on every non-attack frame, so one point's direction is fed until the timer picks
        // another.
        inputVectorForMove = randomPoint.normalized;

    }
}
