/*
 * The human-controlled snake, with playerID 1. Each frame it runs the shared timers and reads
 * MoveJoystick.direction. H starts an attack, and Q cuts at index 0, which kills the snake. It
 * then steers, moves the head, and records the new point on currentPath.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerControl : Player {
    Vector3 inputVectorForMove;

    float TurnRate = 1000 * 0.75f;

    public PlayerControl() : base() {
        playerID = 1;
    }

    public override bool IsPlayer() {
        return true;
    }

    public override void MyStart() {
        isDead = false;

		score = 0;
		maxScore = 0;
		bodySize = 1;

		GameManager.instance.guiManager.scoreInGameTxt.text = score.ToString();
		GameManager.instance.guiManager.maxScoreInGameTxt.text = maxScore.ToString();
    }
    
    public override void MyUpdate() {
        CommonUpdate();
        
        inputVectorForMove = MoveJoystick.direction;

        if (Input.GetKeyDown(KeyCode.H)) {
            StartFireJoystick();
        }

        if (Input.GetKeyDown(KeyCode.Q)) {
            Loose(0);
        }

        if (isDead)
            return ;

        setPlayerDirection(inputVectorForMove);
        // The applied heading eases toward the joystick direction at a rate of 10 per second and
        // is renormalized every frame.
        _direction = (_direction + tempDirection * Time.deltaTime * 10).normalized;
        RepositionBodyParts();
        // Head is bodyParts[0], so at bodySize 1 it steps 0.01 per frame at normal speed and 0.35
        // during an attack. It is then clamped to the square from 0 to 100.
        head.Position = bodyParts[0].Position + _direction * bodySize * 0.01f * speedScale;

        head.Position = new Vector3(Mathf.Clamp(head.Position.x, 0, 100), Mathf.Clamp(head.Position.y, 0, 100), 0);

        previousPosition = bodyParts[0].Position;

        currentPath.addPointToHead(head.Position);
        
        if (inputVectorForMove.sqrMagnitude > 0.001f) {
            inputVectorForMove *= 50;

            TargetForward = (Mathf.Atan2(inputVectorForMove.normalized.y, inputVectorForMove.normalized.x) * Mathf.Rad2Deg - 90);
        }

        // ForwardAngle turns the shorter way by at most TurnRate, 750 degrees per second, which is
        // 12.5 degrees per frame at 60 frames per second. TargetForward subtracts 90, so
        // straight-up input gives 0.
        if (this.ForwardAngle != mod(TargetForward, 360)) {
            float tempDelta = Mathf.DeltaAngle(ForwardAngle, TargetForward);

            float range = Mathf.Min(Mathf.Abs(tempDelta), TurnRate * Time.deltaTime) * Mathf.Sign(tempDelta);

            ForwardAngle += range;
            ForwardAngle = mod(ForwardAngle, 360);
        }
    }
}
