/*
 * Base for the fight effect tools: Play, Stop and IsPlay only log here, and IsPlay returns false
 * unless a subclass overrides it.
 */
using UnityEngine;

public class ControlToolBase : MonoBehaviour
{
    public ControlToolBase()
	{
	}

    public virtual void Play()
    {
        Debug.Log("Work On Base");
    }

    public virtual void Stop()
    {
        Debug.Log("Work On Base");
    }

    public virtual bool IsPlay()
    {
        Debug.Log("Work On Base");
        return false;
    }
}
