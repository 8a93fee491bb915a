/*
 * On-screen fire control with two modes. In knob mode, press and drag move the knob within
 * movementRange of buttonBack and publish the static direction and angle, and release recenters
 * the knob. With isJusrPress the knob is hidden and press and release start and end firing on the
 * local player. The static fields are shared by every instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//The following code should be attached to static joystick in hierarchy
public class FireJoystick : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler
{
    public int movementRange;
    public RectTransform buttonBack;
    public RectTransform buttonKnob;

    public static Vector2 direction;
    public static float angle;

    public static bool isDown;

    public bool isJusrPress;

    void Start()
    {
        isDown = false;

        if (isJusrPress)
        {
            buttonKnob.gameObject.SetActive(false);
        }
    }

    public void Reset()
    {
        buttonKnob.position = buttonBack.position;
        isDown = false;
    }

    void MyUpdate(PointerEventData data)
    {

        Vector2 currentPosition = data.position;


        Vector2 CenterPos = buttonBack.position;

        Vector2 offset = currentPosition - CenterPos;


        // A zero offset is skipped, keeping the last direction. With movementRange 100 and offset
        // (300, 400), the knob sits at center + (60, 80), direction is (0.6, 0.8) and angle is
        // about 53.13°.
        if (offset.sqrMagnitude > 0)
        {
            if (offset.magnitude > movementRange)
            {
                currentPosition = CenterPos + offset.normalized * movementRange;
            }

            buttonKnob.position = currentPosition;
            direction = offset.normalized;
            angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }

    }

    public void OnDrag(PointerEventData eventData)
    {
        if(isJusrPress == false)
        {
            MyUpdate(eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isJusrPress)
        {
            GameManager.instance.myPlayer.StartFireJoystick();
        }
        else
        {
            MyUpdate(eventData);
        }

        isDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isJusrPress)
        {
            GameManager.instance.myPlayer.EndFireJoystick();
        }
        else
        {
            // Release recenters only the knob; direction and angle keep their last values.
            buttonKnob.position = buttonBack.position;
            
        }

        isDown = false;
    }
}
