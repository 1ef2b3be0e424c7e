// Small working replacement for the iTween tweening library, outside code that no registry serves:
// only Hash, ScaleTo and EaseType.linear, which the scripts call.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    Vector3 from;
    Vector3 to;
    float time;
    float elapsed;

    /// <summary>
    /// A table of the key/value pairs given in turn.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Scales the object's localScale linearly toward "x" and "y" (an axis not given stays) over
    /// "time" seconds, frame by frame, ending exactly on the target.
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = new Vector3(Axis(args, "x", tween.from.x), Axis(args, "y", tween.from.y), tween.from.z);
        tween.time = Convert.ToSingle(args["time"]);
    }

    static float Axis(Hashtable args, string key, float current)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : current;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Math.Min(elapsed / time, 1);
        transform.localScale = t < 1 ? new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, to.z) : to;
        enabled = t < 1;
    }
}
