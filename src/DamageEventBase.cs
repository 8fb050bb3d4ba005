/*
 * Base for trap events: triggers call OnFire, and subclasses override it to do their work.
 */
using UnityEngine;

public class DamageEventBase : MonoBehaviour
{
    public virtual void Awake()
    {

    }

    public virtual void Start()
    {

    }

    public virtual void OnFire()
    {

    }
}
