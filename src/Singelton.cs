/*
 * Lazily creates one shared T per type on the first Instance() call, using double-checked locking;
 * T must subclass Singelton<T> and have a parameterless constructor.
 */
using UnityEngine;

public class Singelton<T> where T : Singelton<T>, new()
{
    private static object mLockObject = new object();
    protected static T mInstance;

    public static T Instance()
    {
        if( mInstance == null )
        {
            lock( mLockObject )
            {
                if( mInstance == null )
                {
                    mInstance = new T();
                }
            }
        }
        return mInstance;
    }
}
