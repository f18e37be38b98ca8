/*
 * Keeps, for each key, a list of handlers that take one payload, and calls them in the order they
 * were added when that key is dispatched. Instance lazily creates one T per closed generic type,
 * so a subclass that passes itself as T gets a single shared dispatcher.
 */
using System;
using System.Collections.Generic;

public class DispatcherBase<T, P, X> : IDisposable where T : new() where P : class
{
    public delegate void OnActionHandler (P p);

 	public Dictionary<X, List<OnActionHandler>> dic = new Dictionary<X,List<OnActionHandler>>();

    private static T instance = default(T);

    public static T Instance
	{
        get
		{
            if(instance == null)
            {
				instance = instance != null ? default(T) : new T();
            }
            return instance;
        }
    }
		
  	public virtual void Dispose()
	{
	}
	
	/// <summary>
	/// Adding the same handler twice registers it twice, so it runs twice per dispatch.
	/// </summary>
	public void AddEventLisntener(X Key, OnActionHandler handler)
	{
		if(dic.ContainsKey(Key))
		{
			dic[Key].Add(handler);
		}
		else
		{
			List<OnActionHandler> list = new List<OnActionHandler>();
			list.Add(handler);
		    dic.Add(Key, list);    
		}
	}
	
	public void RemoveEventListener(X Key, OnActionHandler handler)
    {
        if(dic.ContainsKey(Key))
        {
            List<OnActionHandler> list = dic[Key];
            list.Remove(handler);

            // When the last handler for a key is removed, the key itself is removed.
            if (list.Count == 0)
            {
                dic.Remove(Key);
            }
        }
    }
		
	public void Dispatch(X Key, P p)
	{
		if(dic.ContainsKey(Key))
		{
			List<OnActionHandler> list = dic[Key];
			if(list != null && list.Count > 0)
			{
				for(int i = 0; i < list.Count; i ++)
				{
					if(list[i] != null)
						list[i](p);
				}
			}
		}
	}
	

	public void Dispatch(X key)
	{
		// A null payload is allowed here because P is constrained to a class.
		Dispatch(key,null);
	}
}
