/*
 * Lazily created singleton over LocalInfoBase; the private constructor leaves m_pIns as the only
 * way to get an instance.
 */
using UnityEngine;


public class LocalInfoLogic : LocalInfoBase 
{
    private LocalInfoLogic()
    {
    }

    #region singleton
    private static readonly object lockHelper = new object();
    private static LocalInfoLogic _pIns = null;
    public static LocalInfoLogic m_pIns
    {
        get
        {
            if (_pIns == null)
            {
                lock (lockHelper)
                {
                    // The second null check inside the lock keeps two threads that both passed the
                    // first check from creating two instances.
                    if (_pIns == null)
                    {
                        _pIns = new LocalInfoLogic();
                    }
                }
            }

            return _pIns;
        }
        // Assignments are discarded; only the getter ever sets _pIns.
        private set
        {
        }
    }
    #endregion
}
