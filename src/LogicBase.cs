/*
 * Base for logic components, giving each an overridable PlayerOnline hook that does nothing by
 * default.
 */
using UnityEngine;

public abstract class LogicBase : MonoBehaviour
{
    protected LogicBase()
    {
    }

    public virtual void PlayerOnline()
    {
    }
}
