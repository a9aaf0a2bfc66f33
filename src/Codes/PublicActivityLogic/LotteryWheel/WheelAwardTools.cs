/*
 * Maps an award ID to a degree angle, 75 minus 30 per ID, and adds 360 to results below -180: ID 3
 * gives -15, and ID 9 gives -195, stored as 165.
 */
using UnityEngine;

public class WheelAwardTools 
{
    public WheelAwardTools()
    {
        
    }

    public static float GetAngle(int _awardID)
    {
        float result = _awardID * -30 + 75;

        if (result < -180)
        {
            result = 360 + result;
        }
        else if(result > 180)
        {
            result = result - result;
        }

        return result;
    }

    
}
