/// <summary>
/// Creates one shared T lazily on first Instance access; Dispose is an empty virtual hook that
/// subclasses may override.
/// </summary>
public abstract class UISingleton<T> : System.IDisposable where T: new()
{
    private static T instance;

    protected UISingleton()
    {

    }

    public static T Instance
    {
        get
        {
            if (null == instance)
            {
                instance = new T();
            }
            return instance;

            
        }
    }

    public virtual void Dispose()
    {
       
    }
}
