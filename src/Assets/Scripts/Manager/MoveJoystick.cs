/*
 * Turns pointer presses and drags on a UI element into joystick input. The knob follows the
 * pointer but stays within movementRange of the back's center. The unit direction and its angle go
 * into static fields for other code to read. Pointer up does nothing, so direction keeps its last
 * value until Reset is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveJoystick : MonoBehaviour, IPointerUpHandler, IDragHandler, IPointerDownHandler
{
    public int movementRange;
    public RectTransform buttonBack;
    public RectTransform buttonKnob;

    public static Vector2 direction;
    public static float angle;

    public void Reset()
    {
        // Puts the knob back on center and zeroes direction; angle keeps its last value.
        buttonKnob.position = buttonBack.position;
        direction = Vector2.zero;
    }

    private void MyUpdate(PointerEventData data)
    {
        Vector2 buttonKnobPosition = data.position;
        Vector2 buttonPosition = buttonBack.position;

        Vector2 joystickVector = buttonKnobPosition - buttonPosition;

        // A pointer exactly on center leaves everything unchanged, so a zero vector is never
        // normalized into direction.
        if (joystickVector.sqrMagnitude > 0)
        {
            if (joystickVector.magnitude > movementRange)
            {
                // With range 100 and an offset of (300,400), the magnitude is 500, so the knob
                // lands at center plus (60,80).
                buttonKnobPosition = buttonPosition + joystickVector.normalized * movementRange;
            }

            buttonKnob.position = buttonKnobPosition;

            direction = joystickVector.normalized;
            // Angle is in degrees: 0 points right, 90 points up and -90 points down.
            angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        MyUpdate(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        MyUpdate(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {        
    }
}
