/*
 * Models one snake, used both by the human-controlled subclass and by computer-controlled ones. It
 * is a head plus a list of body parts that trail along currentPath, a chain of points that the
 * head extends each frame. MyStart must run after head is assigned; it picks a skin, spawns the
 * starting parts from poolManager, and sets their sorting order and scale. Each frame a subclass
 * calls CommonUpdate for the attack and booster timers, then RepositionBodyParts to lay the parts
 * along the path and report them to CollisionSystem. Earn grows length by at most one part per
 * call, while Loose cuts the body at an eaten part and kills the snake when the cut is near the
 * head.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player {
	public bool isDead = false;
    public Transform headTransform;

    public Vector2 Position;
    public float speedScale = 1f;

    public float ForwardAngle;
    public float TargetForward;

    public Vector2 MoveVector;
    public string name;
    public SpriteRenderer sprite;

    public int score;
    public int maxScore;
    public Text nameTxt;
    public EnemyAIState aistate;    


    public Vector3 _direction = Vector3.right;
    public Vector3 tempDirection = Vector3.right;

    public BodyPart head;
    public List<GameObj> bodyParts;
    public PathInsatia currentPath;
    public float length;

    public float bodySize = 1;
    public Color playerColor;

    public Skin skin;
    public int playerID; 

    public float attackTime = 0;
    public bool isOnAttack =  false;
    public Animation boynuz1Anim;
    public Animation boynuz2Anim;

    /// <summary>
    /// Reads return _direction, the heading actually applied, but writes only store a unit vector
    /// in tempDirection, so a value read back can differ from the one just assigned.
    /// </summary>
    public Vector3 direction {
        get {
            return _direction;
        }
        set {
            tempDirection = value.normalized;
        }
    }

    public Vector3 previousPosition = Vector3.zero;

    public float attackMaxDurationTime = 1.4f;

    public bool isUsingGhostBooster = false;
    public bool isUsingDoubleGrowBooster = false;

    /// <summary>
    /// Full booster duration in seconds. Players get all of it and computer snakes get half, and
    /// the UI fill shows remaining time divided by this value.
    /// </summary>
    private float maxTimeForBoosters = 30;

    public float timeForGhostBooster = 0;
    public float timeForDoubleGrowBooster = 0;


    public bool isHurt = false;

    public static bool isCanPlayEatSou = false;

    public Player() {
        currentPath = new PathInsatia();
        bodyParts = new List<GameObj>();
        isDead = false;
    }



    public virtual Point getHead() {
        return currentPath.head;
    }

    /// <summary>
    /// Requires head to be set beforehand, with at least two child objects that carry Animation
    /// components. The starting heading comes from Random.insideUnitCircle, so its length may be
    /// below one.
    /// </summary>
    public void MyStart(Vector3 startPosition, int startLength = 0) {
        tempDirection = _direction = Random.insideUnitCircle;

		playerColor = new Color(Random.value, Random.value, Random.value);
        
        if (IsPlayer()) {
            skin = SkinManager.instance.selectedSkin;
        } else {
            skin = SkinManager.instance.GetRandomSkin();
        }

        head.Position = startPosition;
        head.Sprite.sprite = skin.Kafa;

        boynuz1Anim = head.Transform.GetChild(0).GetComponent<Animation>();
        boynuz2Anim = head.Transform.GetChild(1).GetComponent<Animation>();
        boynuz1Anim.GetComponent<SpriteRenderer>().sprite = skin.Boynuz ;
        boynuz2Anim.GetComponent<SpriteRenderer>().sprite = skin.Boynuz ;

        head.partIndex = 0;
        bodyParts.Add(head);
        length = startLength;

        // With no start length the snake gets ten parts; otherwise it gets one part per ten units
        // of length, so 250 gives 25 and a length from 1 to 9 gives none.
        int startBodyPartCount = 10;

        if (length > 0) {
            startBodyPartCount = (int)length / 10;
        }

        // Computer snakes start with a score equal to their length; the human player's score is
        // left as it is here.
        if (!IsPlayer()) {
            score = (int)length;
		}

        for (int i = 0; i < startBodyPartCount; i++) {
            GameObj tempPart = new BodyPart();

            GameObject gb = poolManager.instance.SpawnBodyPart(startPosition);

            tempPart.Sprite = gb.GetComponent<SpriteRenderer>();
            tempPart.Transform = gb.transform;
            tempPart.Position = gb.transform.position;
            // Every spawned part starts at startPosition and adds one path point there, and only
            // the final part gets skin.Kuyruk.
            tempPart.Sprite.sprite = i != startBodyPartCount - 1 ? skin.Govde : skin.Kuyruk;
            tempPart.partIndex = i + 1;

            bodyParts.Add(tempPart);
            currentPath.addPointToHead(gb.transform.position);
        }

        ReSortSpriteLayerOrder();
        ReSizeBodyParts();
    }

    /// <summary>
    /// Spawns the part far away at (-500, -500); the next RepositionBodyParts moves it onto the
    /// path. It sorts one step below the current last part and takes the ghost transparency if that
    /// booster is on. The new part gets skin.Govde while the list has at most five parts and
    /// skin.Kuyruk after that, and the previous last part switches to skin.Govde once there are
    /// more than two.
    /// </summary>
    public void addBodyPart() {
        GameObject gb = poolManager.instance.SpawnBodyPart(new Vector3(-500, -500, 0));

        GameObj tempPart = new BodyPart();
        tempPart.Sprite = gb.GetComponent<SpriteRenderer>();
        tempPart.Transform = gb.transform;
        tempPart.Position = gb.transform.position;
        tempPart.Sprite.sprite = bodyParts.Count <= 5 ? skin.Govde : skin.Kuyruk;
        tempPart.Sprite.color = new Color(1, 1, 1, !isUsingGhostBooster ? 1f : 0.35f);

        if (bodyParts.Count > 0) {
            tempPart.Sprite.sortingOrder = bodyParts[bodyParts.Count - 1].Sprite.sortingOrder - 1;
        }

		bodyParts.Add(tempPart);

        if (bodyParts.Count > 2) {
            bodyParts[bodyParts.Count - 2].Sprite.sprite = skin.Govde;
        }
    }

    /// <summary>
    /// Flags the part as no longer live and hands it to CollisionSystem.AddDeadBody. Callers that
    /// remove a range loop without incrementing, because RemoveAt shifts later parts down.
    /// </summary>
    public void removeBodyPart(int index) {
        GameObj gobj = bodyParts[index];
        bodyParts.RemoveAt(index); 
        gobj.isLive = false;

        CollisionSystem.instance.AddDeadBody(gobj);
    }

    /// <summary>
    /// Computer snakes gain 1.5 times the value. The player's share shrinks with size as clamp(2 -
    /// bodySize, 0.4, 1), so bodySize 1.3 gives 0.7. The double grow booster doubles either result.
    /// </summary>
    public void Earn(float value) {
        if (!IsPlayer()) {
            value = 1.5f * value;
        } else {
            value = Mathf.Clamp(2 - bodySize, 0.4f, 1f) * value;
        }

        if (isUsingDoubleGrowBooster) {
            value *= 2;
        }

        length += value;

        // Adds only one part per call, even if length jumps past several multiples of ten.
        // bodySize grows by 1 per 800 length, so a length of 400 gives 1.5.
        if (length / 10 > bodyParts.Count) {
            bodySize = 1 + length / 800f;
            addBodyPart();
            ReSizeBodyParts();
        }

        score = (int)length;

		// Only the human player updates the in-game score labels, and the max score only ever
		// rises.
		if (IsPlayer()) {
            GameManager.instance.guiManager.scoreInGameTxt.text = score.ToString();

			if (score > maxScore) {
				maxScore = score;
				GameManager.instance.guiManager.maxScoreInGameTxt.text = maxScore.ToString();
			}
		}
	}

    /// <summary>
    /// Removes the eaten part and every later one, and sets length to (eatenPartIndex - 1) * 10,
    /// floored at zero; index 7 gives 60. An index past the end is ignored.
    /// </summary>
    public void Loose(int eatenPartIndex, bool isMyPlayer = false) {
        if (eatenPartIndex >= bodyParts.Count) {
            return;
        }

        length = (eatenPartIndex - 1) * 10;

        if (length < 0)
            length = 0;
        
        bodySize = 1 + length / 800;
        int newBodyPartCount = (int)length / 10;

        for (int i = eatenPartIndex; i < bodyParts.Count;) {
            removeBodyPart(i);
        }

        // A cut at index 0 to 3 kills the snake and removes the remaining parts too, and it
        // credits a kill through XpManager when isMyPlayer is set. For an index above 5, the new
        // last part gets skin.Kuyruk.
        if (eatenPartIndex < 4) {
            isDead = true;
            if (isMyPlayer) {
            	XpManager.instance.AddKill();
            }

            for (int i = 0; i < bodyParts.Count;) {
                removeBodyPart(i);
            }
        } else if (eatenPartIndex > 5) {
            bodyParts[bodyParts.Count - 1].Sprite.sprite = skin.Kuyruk;
        }

        ReSizeBodyParts();

        score = (int)length;

        if (IsPlayer()) {
            GameManager.instance.guiManager.scoreInGameTxt.text = score.ToString();
        }
    }

	public virtual void MyUpdate() {
	}

    /// <summary>
    /// Advances the attack and booster timers by Time.deltaTime. Subclasses call it every frame,
    /// and the player calls it even while dead.
    /// </summary>
    public void CommonUpdate() {
        if (isOnAttack) {
            attackTime -= Time.deltaTime;

            // At this point no attack is active and the timer is zero, so EndFireJoystick passes
            // its guard and resets speedScale to 1.
            if (attackTime <= 0) {
                isOnAttack = false;
                attackTime = 0;
                EndFireJoystick();
            }

            // Attack speed decays by 5% per call. Starting from 35 it falls below 12 after 21
            // calls, which plays the animations and cuts the attack down to a final 0.25 seconds,
            // once per attack.
            speedScale *= 0.95f;

            if (speedScale < 12 && !isNearEndOfAttack) {
                PlayBoynuzAnimation();
                attackTime = 0.25f;
                isNearEndOfAttack = true;
            }
        }

        if (isUsingDoubleGrowBooster) {
            timeForDoubleGrowBooster -= Time.deltaTime;

            if (timeForDoubleGrowBooster <= 0) {
                isUsingDoubleGrowBooster = false;
                if (IsPlayer()) {
                    GameManager.instance.guiManager.growBoosterTimeImage.fillAmount = 0;
                }
            } else {
                if (IsPlayer()) {
                    // Shows the remaining share of the duration; 15 of 30 seconds gives 0.5.
                    float fillAmount = timeForDoubleGrowBooster / maxTimeForBoosters;
                    GameManager.instance.guiManager.growBoosterTimeImage.fillAmount = fillAmount;
                }
            }
		}

		if (isUsingGhostBooster) {
			timeForGhostBooster -= Time.deltaTime;

			if (timeForGhostBooster <= 0) {
				isUsingGhostBooster = false;

				// Restores full opacity to every part now that the flag is cleared.
				GhostTexture();

				if (IsPlayer()) {
					GameManager.instance.guiManager.ghostBoosterTimeImage.fillAmount = 0;
				}
			} else {
				if (IsPlayer()) {
					float fillAmount = timeForGhostBooster / maxTimeForBoosters;
					GameManager.instance.guiManager.ghostBoosterTimeImage.fillAmount = fillAmount;
				}
			}
		}
	}
    
    /// <summary>
    /// Ensures the end-of-attack animation fires only once per attack; StartFireJoystick clears it.
    /// </summary>
    bool isNearEndOfAttack = false;

    /// <summary>
    /// For the player, the camera widens with size: orthographicSize is 9 + (bodySize - 1) * 2, so
    /// bodySize 1.5 gives 10. Part scales then taper linearly from bodySize at the head toward a
    /// floor chosen by size band. With bodySize 1.2 and 10 parts the step is 0.025 and the last
    /// scale is 0.975.
    /// </summary>
    public void ReSizeBodyParts() {
        if (IsPlayer()) {
            GameManager.instance.myCamera.orthographicSize = 9 + (bodySize - 1) * 2;
        }

        float lastSize;

        if (bodySize < 1.5f) {
            lastSize = 0.95f;
        } else if (bodySize < 2) {
            lastSize = 0.9f;
        } else if (bodySize < 2.5f) {
            lastSize = 0.8f;
        } else {
            lastSize = 0.6f;
        }

        float delta = (bodySize - lastSize) / bodyParts.Count;

        for (int i = 0; i < bodyParts.Count; i++) {
            bodyParts[i].Scale = bodySize - (i * delta);
        }
    }

    public void GhostTexture() {
        for (int i = 0; i < bodyParts.Count; i++) {
            bodyParts[i].Sprite.color = new Color(1, 1, 1, !isUsingGhostBooster ? 1f : 0.35f);
        }
    }

    /// <summary>
    /// Gives the head the highest sortingOrder and each later part one less, so front parts draw
    /// over rear ones. The offset is 100 for the player and 5 otherwise, so 11 player parts get 110
    /// down to 100 while 11 parts of another snake get 15 down to 5.
    /// </summary>
    public void ReSortSpriteLayerOrder() {
        int myCounter = bodyParts.Count + (!IsPlayer() ? 5 : 100);

        for (int i = 0; i < bodyParts.Count; i++) {
            myCounter--;
            bodyParts[i].Sprite.sortingOrder = myCounter;
        }
    }

    public void setPlayerDirection(Vector3 dir) {
        direction = dir.normalized;
    }

    /// <summary>
    /// Walks currentPath from its head along nextPoint links and places each part about 0.53 * its
    /// scale behind the previous part, measured along the path. While the next point is closer than
    /// the remaining spacing, the part jumps to that point and the distance covered is subtracted;
    /// the leftover is then applied along the following segment.
    /// </summary>
    public void RepositionBodyParts() {
        float distance = 0.53f;

        distance *= bodySize;

        Point tracePos = getHead();

        Vector3 priorPosition = Vector3.zero;

        int count = bodyParts.Count;
        bool isForceSetedLoop = false;

        for (int i = 0; i < count; i++) {
            GameObj item = bodyParts[i];
            bool repositioned = false;

            if (i == 0) {
                // The head creeps forward by direction * Time.deltaTime * 5 and skips the first
                // path point once it is within one spacing of it.
                bodyParts[i].Position = bodyParts[i].Position + direction * Time.deltaTime * 5;

                if ((head.Position - tracePos.position).sqrMagnitude < distance * distance && tracePos.nextPoint != null) {
                    tracePos = tracePos.nextPoint;
                }

                CollisionSystem.instance.AddBodyPart(playerID, item.Scale, 0, bodyParts[i].Position);
            } else {
                float tempDistance = 0.53f * bodyParts[i].Scale;

                Vector3 delta = tracePos.position - priorPosition;

                while (delta.sqrMagnitude < tempDistance * tempDistance) {
                    repositioned = true;
                    tempDistance -= delta.magnitude;

                    Vector3 oldPos = bodyParts[i].Position;

                    bodyParts[i].Position = tracePos.position;

                    bodyParts[i].SetForwardAngle(oldPos, tracePos.position, IsPlayer());

                    // Once the path runs out, isForceSetedLoop stays set for the rest of this
                    // call, so this part and every later one are placed on the prior part's
                    // position.
                    if (tracePos.nextPoint == null) {
                        isForceSetedLoop = true;
                        break;
                    } else {
                        tracePos = tracePos.nextPoint;
                    }

                    delta = tracePos.position - bodyParts[i].Position;
                }

                if (!isForceSetedLoop) {
                    if (repositioned) {
                        bodyParts[i].Position = bodyParts[i].Position + delta.normalized * tempDistance;
                    } else {
                        Vector3 oldPos = bodyParts[i].Position;

                        bodyParts[i].Position = priorPosition + delta.normalized * tempDistance;

                        bodyParts[i].SetForwardAngle(oldPos, priorPosition + delta.normalized * tempDistance, IsPlayer());
                    }
                } else {
                    bodyParts[i].Position = priorPosition;
                }
            }

            // The point reached by the tail goes to currentPath.deletePoint, and the tail position
            // is passed to CollisionSystem.RemoveBodyPart.
            if (i == count - 1) {
                currentPath.deletePoint(tracePos);
                CollisionSystem.instance.RemoveBodyPart(playerID, bodyParts[i].Position);
            }

            priorPosition = bodyParts[i].Position;
        }
    }

    public virtual bool IsPlayer() {
        return false;
    }

    public virtual void EarnExp(float earnedValue) {

    }

    public virtual void MyStart() {
        
    }

    /// <summary>
    /// Floored modulo, which keeps the result between 0 and b for positive b, unlike %; mod(-90,
    /// 360) is 270.
    /// </summary>
    protected float mod(float a, float b) {
        return a - b * Mathf.Floor(a / b);
    }

    /// <summary>
    /// Needs more than four parts and no running attack, and sets speed to 35 for up to
    /// attackMaxDurationTime seconds. The player always pays with the tail through Loose(Count -
    /// 1), and other snakes pay on a 20-in-100 roll; 8 parts leave 7 and a length of 60.
    /// </summary>
    public virtual void StartFireJoystick() {
        if (isOnAttack || attackTime > 0 || bodyParts.Count <= 4)
            return ;

        speedScale = 35;
        isOnAttack = true;
        attackTime = attackMaxDurationTime;
        isNearEndOfAttack = false;

        if (IsPlayer()) {
            Loose(bodyParts.Count - 1);
        } else {
            if (Random.Range(0, 100) < 20)
                Loose(bodyParts.Count - 1);
        }
    }

    /// <summary>
    /// Does nothing while an attack is active or its timer is above zero, so the speed resets only
    /// after CommonUpdate has cleared both.
    /// </summary>
    public virtual void EndFireJoystick() {
        if (isOnAttack || attackTime > 0)
            return ;

        isOnAttack = false;
        attackTime = 0;
        speedScale = 1;
    }

    public void PlayBoynuzAnimation() {
        boynuz1Anim.Play();
        boynuz2Anim.Play();
    }

	/// <summary>
	/// Computer snakes get half the full duration, 15 seconds instead of 30.
	/// </summary>
	public void UseDoubleGrowBooster() {
		this.timeForDoubleGrowBooster = !IsPlayer() ? maxTimeForBoosters/2 : maxTimeForBoosters;
		isUsingDoubleGrowBooster = true;

		if (IsPlayer()) {
            AnalyticLogManager.GrowBoosterUse();
		}
	}

	public void UseGhostBooster() {
		this.timeForGhostBooster = !IsPlayer() ? maxTimeForBoosters/2 : maxTimeForBoosters;
		isUsingGhostBooster = true;

		if (IsPlayer()) {
			AnalyticLogManager.GhostBoosterUse();
		}

		// Applies the 0.35 alpha at once to existing parts; addBodyPart handles parts added later.
		GhostTexture();
	}
}
