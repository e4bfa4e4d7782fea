/// <summary>
/// Creates one shared T on the first read of instance and returns that same object afterwards.
/// </summary>
public abstract class Singleton<T> where T : class, new()
{
    protected Singleton()
    {        
    }

    private static T t;

    public static T instance 
    {
        get
        {
            if(t == null)
                t = new T();

            return t;
        }
    }
}
