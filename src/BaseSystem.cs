/*
 * Base for a mode system built on a root Transform. The enter and re-enter calls set
 * isSystemActive, and pause and quit clear it. ExitSystem and EnterSubSystem are empty hooks here.
 * SystemManager files each system under its prefix.
 */
using UnityEngine;
namespace NORTERIX
{
public class BaseSystem
{
    public Transform rootTransform;
    public ModeSystemType type;
    public string prefix;
    public bool isSystemActive;

    public BaseSystem(Transform go, ModeSystemType t)
    {
        rootTransform = go;
        type = t;
    }

    public virtual void EnterSystem()
    {
        isSystemActive = true;
    }

    public virtual void ReEnter()
    {
        isSystemActive = true;
    }

    public virtual void ExitSystem()
    {
    }

    public virtual void Pause()
    {
        isSystemActive = false;
    }

    public virtual void QuitSystem()
    {
        isSystemActive = false;
    }

    public virtual void EnterSubSystem()
    {
    }
}
}
