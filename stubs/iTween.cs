// Stand-in for the iTween library: MoveTo moves the object at a constant speed in the frame loop,
// after its delay, then sends the oncomplete message to its target. Every ease is linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    private Vector3 m_position;
    private float m_speed;
    private float m_delay;
    private string m_oncomplete;
    private GameObject m_oncompletetarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_position = (Vector3)args["position"];
        tween.m_speed = Convert.ToSingle(args["speed"]);
        tween.m_delay = Convert.ToSingle(args["delay"]);
        tween.m_oncomplete = (string)args["oncomplete"];
        tween.m_oncompletetarget = (GameObject)args["oncompletetarget"];
    }

    void Update()
    {
        if ((m_delay -= Time.deltaTime) > 0f)
            return;
        Vector3 way = m_position - transform.position;
        float step = m_speed * Time.deltaTime;
        if (way.magnitude > step)
        {
            transform.position += way * (step / way.magnitude);
            return;
        }
        transform.position = m_position;
        enabled = false;
        m_oncompletetarget.SendMessage(m_oncomplete);
    }
}
