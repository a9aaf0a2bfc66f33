/*
 * Moves this object sideways toward a target x taken from the device's y acceleration, and draws
 * the raw and changing readings as GUI buttons. Update turns the tilt into a smoothed value in
 * m_horizontalAccLast and steps toward a target between -1 and 1. OnGUI keeps its own last reading
 * and the largest change it has seen. Start builds a small string-to-int map, removes one key and
 * logs the keys that remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccelerationScript : MonoBehaviour {

    public static float LENGTH = 50.0f;

    public GameObject m_box;

    float Horizontal;
    float Vertical;

    float AccelerationBaseX;
    float AccelerationBaseY;

    float Accelerationadjust = 1.0f;

    float AccLast;
    float AccMaxDelta;

	private Dictionary<string, int> m_inMap;

    private float m_horizontalAccLast;
    private float m_horizontalAccLastFrame;
	// Use this for initialization
	void Start () {
		m_inMap = new Dictionary<string, int>();

		m_inMap.Add("1", 1);
		m_inMap.Add("2", 2);
		m_inMap.Add("3", 3);
		m_inMap.Add("4", 4);
		m_inMap.Add("5", 5);

		m_inMap.Remove("4");

		foreach(KeyValuePair<string, int> pair in m_inMap)
		{
			Debug.LogWarning(pair.Key);
		}
	}
	
	// Update is called once per frame
	void Update () {
        // The tilt is limited to ±0.5, so the smoothed value below never leaves that range.
        float curAccR = Mathf.Clamp(Input.acceleration.y, -0.5f, 0.5f);
        float deltaThisFrame = curAccR - m_horizontalAccLast;

        // The smoothed value moves at most 0.1 per frame, and a step under 0.05 counts as noise
        // and is dropped. For example, with last 0 and a reading of 0.3 the step is 0.1; with a
        // reading of 0.03 nothing changes.
        deltaThisFrame = Mathf.Clamp(deltaThisFrame, -0.1f, 0.1f);

        if (Mathf.Abs(deltaThisFrame) < 0.05f)
        {
            deltaThisFrame = 0;
        }

        m_horizontalAccLast += deltaThisFrame;

        // Scaling by -6 and clamping gives a target x in -1..1. A smoothed value of 0.1 gives
        // -0.6.
        float accx = -m_horizontalAccLast * 2 * 3;
        accx = Mathf.Clamp(accx, -1, 1);

        Vector3 delta = new Vector3(accx - transform.position.x, 0, 0);

        Vector3 dir = delta;
        dir.Normalize();

        // The unit direction times the frame time moves the object 1 world unit per second. The
        // check below puts the remaining distance in its place, so the object stops on the target
        // instead of passing it.
        Vector3 next = dir * Time.deltaTime;

        if (next.magnitude > delta.magnitude)
        {
            next = delta;
        }

        transform.position += next;
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(100, 0, 200, 50), "acc x " + Input.acceleration.x))
		{

		}

        if (GUI.Button(new Rect(100, 100, 200, 50), "acc y " + Input.acceleration.y))
		{
            
		}

        // This compares the magnitude with the reading saved at the end of the previous OnGUI
        // call. Unity can call OnGUI more than once per frame, so this is the change between GUI
        // calls, not between frames.
        float deltaYAcc = Mathf.Abs(Input.acceleration.y) - Mathf.Abs(AccLast);

        if (GUI.Button(new Rect(100, 200, 200, 50), "acc delta "+ deltaYAcc))
        {

        }

        if (Mathf.Abs(deltaYAcc) >Mathf.Abs(AccMaxDelta))
        {
            AccMaxDelta = Mathf.Abs(deltaYAcc);
        }

        if (GUI.Button(new Rect(100, 300, 200, 50), "max delta " + AccMaxDelta))
        {

        }

        AccLast = Input.acceleration.y;
	}

}
