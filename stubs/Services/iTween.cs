// Small working replacement for iTween: ScaleTo and MoveTo bring an object's scale or position
// to the target over the given time, a step each frame.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from;
    Vector3 to;
    float duration;
    float elapsed;
    bool isScale;

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Begin(target, true, target.transform.localScale, scale, time);
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Begin(target, false, target.transform.position, position, time);
    }

    static void Begin(GameObject target, bool isScale, Vector3 from, Vector3 to, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.isScale = isScale;
        tween.from = from;
        tween.to = to;
        tween.duration = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = Mathf.Clamp(elapsed / duration, 0f, 1f);
        Vector3 value = from + (to - from) * k;

        if (isScale)
        {
            transform.localScale = value;
        }
        else
        {
            transform.position = value;
        }

        if (k >= 1)
        {
            enabled = false;
        }
    }
}
