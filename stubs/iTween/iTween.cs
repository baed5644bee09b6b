// Replacement for iTween (iTween tweening library): PunchScale and ShakePosition add an iTween component
// that moves the transform around where it was for the given time, then puts it back and removes itself.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private bool _shake;
    private Vector3 _start;
    private Vector3 _amount;
    private float _time;
    private float _elapsed;

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Begin(target, false, amount, time);
    }

    // Shakes in local space, as the game always asks ("islocal").
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        float time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        Begin(target, true, (Vector3)args["amount"], time);
    }

    // A second tween of the same kind on a target restarts the running one, so it still returns to the start.
    private static void Begin(GameObject target, bool shake, Vector3 amount, float time)
    {
        iTween tween = null;
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running._shake == shake)
            {
                tween = running;
            }
        }
        if (tween == null)
        {
            tween = target.AddComponent<iTween>();
            tween._shake = shake;
            tween._start = tween.Value;
        }
        tween._amount = amount;
        tween._time = time;
        tween._elapsed = 0f;
    }

    private Vector3 Value
    {
        get { return !_shake ? transform.localScale : transform.localPosition; }
        set
        {
            if (!_shake)
            {
                transform.localScale = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        float fade = _time > 0f ? 1f - Mathf.Clamp01(_elapsed / _time) : 0f;
        if (fade <= 0f)
        {
            Value = _start;
            Destroy(this);
        }
        else if (_shake)
        {
            Value = _start + new Vector3(_amount.x * Random.Range(-1f, 1f), _amount.y * Random.Range(-1f, 1f),
                _amount.z * Random.Range(-1f, 1f)) * fade;
        }
        else
        {
            Value = _start + _amount * (Mathf.Sin((1f - fade) * Mathf.PI * 4f) * fade);
        }
    }
}
