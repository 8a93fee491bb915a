using UnityEngine;

/// <summary>
/// Plain C# object, not a MonoBehaviour. It keeps position, scale and angle and pushes them to
/// Transform when one is attached.
/// </summary>
public class GameObj
{
    /// <summary>
    /// 게임 오브젝트의 위치
    /// </summary>
    private Vector3 _position;
    /// <summary>
    /// 게임 오브젝트의 위치 
    /// 외부에서 접근가능
    /// </summary>
    public Vector3 Position
    {
        get { return _position; }
        set
        {
            _position = value;
            // Without a Transform the value is still stored, but it is not applied once a
            // Transform is assigned later.
            if (Transform != null)
            {
                //value를 하면 transform값을 바꾼 값을 가르킴
                Transform.position = _position;
            }
        }
    }
    /// <summary>
    /// 게임 오브젝트의 크기
    /// </summary>
    private float _scale;
    /// <summary>
    /// 게임 오브젝트의 크기
    /// 외부에서 접근가능
    /// </summary>
    public float Scale
    {
        get { return _scale; }
        set
        {
            _scale = value;
            if (Transform != null)
            {
                //value를 하면 transform값을 바꾼 값을 가르킴
                Transform.localScale = Vector3.one * _scale;
            }
        }
    }

    /// <summary>
    /// 게임 오브젝트의 앵글
    /// </summary>
    private float _forwardAngle;
    /// <summary>
    /// 게임 오브젝트의 앵글
    /// 외부에서 접근가능
    /// </summary>
    public float ForwardAngle
    {
        get { return _forwardAngle; }
        set
        {
            // Unlike Position and Scale, this setter does not touch Transform. SetForwardAngle
            // writes the rotation itself.
            _forwardAngle = value;
        }
    }

    /// <summary>
    /// 게임오브젝트 트렌스폼
    /// 트렌스폼은 유니티 내부에서 정해져있는 변수.
    /// </summary>
    public Transform Transform;

    /// <summary>
    /// 게임오브젝트 스프라이트 랜더러
    /// 이미지 제어
    /// </summary>
    public SpriteRenderer Sprite;

    /// <summary>
    /// 생성자
    /// </summary>
    public GameObj()
    {
        this._position = Vector3.zero;
        this.isLive = true;
    }

    public int partIndex;
    public bool isLive;

    public void SetForwardAngle(Vector3 pos1, Vector3 pos2, bool isPlayer)
    {
        Vector2 direction = (pos2 - pos1).normalized;
        direction *= 50;
        // Subtracting 90 makes a direction along +Y give angle 0. Equal positions give a zero
        // vector, which yields -90.
        float to = Mathf.Atan2(direction.normalized.y, direction.normalized.x) * Mathf.Rad2Deg - 90f;
        // When the current angle already matches the target, wrapped into [0,360), the rotation is
        // left untouched.
        if (this.ForwardAngle != mod(to, 360f))
        {
            float delta = Mathf.DeltaAngle(this.ForwardAngle, to);
            // The turn is capped at 750 degrees per second. For example, a delta of 100 with
            // deltaTime 0.02 turns 15 degrees this frame.
            float turnSpeed = Mathf.Min(Mathf.Abs(delta), 750f * Time.deltaTime) * Mathf.Sign(delta);
            this.ForwardAngle += turnSpeed;
            this.ForwardAngle = this.mod(this.ForwardAngle, 360f);
            this.Transform.localEulerAngles = new Vector3(0f, 0f, this._forwardAngle);
        }
    }

    /// <summary>
    /// Unlike %, the result stays in [0,b) for positive b, so mod(-90,360) is 270.
    /// </summary>
    protected float mod(float a, float b)
    {
        return a - b * Mathf.Floor(a / b);
    }
}
