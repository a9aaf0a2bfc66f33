/*
 * Declares a MonoBehaviour base whose three payment-channel initialisers are virtual no-ops for
 * subclasses to override.
 */
using UnityEngine;

public class PGIAPManagerBase:MonoBehaviour {
    public PGIAPManagerBase() {

    }
    public virtual void InitSMSPayChannel()
    {
        
    }
    public virtual void InitGooglePayChannel()
    { 
        
    }
    public virtual void InitApplePayChannel()
    { 
        
    }
}
