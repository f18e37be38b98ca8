/*
 * Empty base class whose virtual Handle does nothing unless overridden.
 */
using UnityEngine;

public class BaseLoadParam
{
    public BaseLoadParam()
    {

    }

    public virtual void Handle()
    {

    }
}
