/*
 * Runs timed HTTP GET requests as coroutines and reports the outcome through callbacks.
 * RequestServer checks reachability first, raising OnConnection with the result, and sets
 * PopPackageLogic.m_pIns.IsCaching before it starts requestServer. That coroutine polls until the
 * request finishes or waitTime passes. It then hands a body starting with "Info|" to the success
 * callback and any other outcome, as an error string, to the failure callback, in both cases only
 * while IsCaching is true. RequestWWW skips the reachability check and passes the finished WWW
 * object itself to its success callback.
 */
using UnityEngine;
using System.Collections;

public class ActivityControl : MonoBehaviour {
	/// <summary>
	/// Seconds, counted on Time.time, that a request may run before it is reported as "Not Done!".
	/// </summary>
	[SerializeField]
	private float waitTime = 10.0f;
	/// <summary>
	/// Pause between isDone checks. With the defaults of 10 and 0.5, a request is checked about 20
	/// times before it times out.
	/// </summary>
	[SerializeField]
	private float yieldWait = 0.5f;
	
	public static event System.Action<bool> OnConnection;
	
	public static ActivityControl m_pIns = null;
	void Awake ()
	{
		m_pIns = this;
	}

	/// <summary>
	/// Returns false only when the device reports no reachability. LAN and carrier data both count
	/// as connected and raise OnConnection(true).
	/// </summary>
	private bool checkNetwork()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			if(OnConnection != null)
				OnConnection(false);

			return false;
		}
		
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			if(OnConnection != null)
				OnConnection(true);
		}
		else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			
			if(OnConnection != null)
				OnConnection(true);	
		}

		return true;
	}
	
	public void RequestServer(string _url, System.Action<string> OnFetchSuccess = null, System.Action<string> OnFetchFail = null)
	{
		PopPackageLogic.m_pIns.IsCaching = true;
		if(!checkNetwork())
		{
			if(OnFetchFail != null)
				OnFetchFail("Network Not Reachable");
			
			return;	
		}
	
	
		StartCoroutine(requestServer(_url, OnFetchSuccess, OnFetchFail));
	}
	
	private IEnumerator requestServer(string _url, System.Action<string> OnFetchSuccess = null, System.Action<string> OnFetchFail = null)
	{
		WWW wwwPost = new WWW(_url);
		
		float stop = Time.time + this.waitTime;
		string tResult = string.Empty;
		while(!wwwPost.isDone && stop > Time.time)
		{	
			yield return new WaitForSeconds(this.yieldWait);
		}
		
		if(!wwwPost.isDone)
		{
			tResult = "Not Done!";
		}
		else if(wwwPost.error != null)
		{
			tResult = "Some Error: " + wwwPost.error;
		}
		else if(wwwPost.text.StartsWith("Info|"))
		{
			if(PopPackageLogic.m_pIns.IsCaching && OnFetchSuccess != null)//防止多次开始请求的之前线程返回！！！如果一段时间内多次请求
				OnFetchSuccess(wwwPost.text);
		}
		else
		{
			tResult = "Other Error: " + wwwPost.text;
		}
		
		// tResult stays empty on the success path, so the failure callback runs only when one of
		// the error branches filled it.
		if(!tResult.Equals(string.Empty) && PopPackageLogic.m_pIns.IsCaching && OnFetchFail != null)
			OnFetchFail(tResult);			
	}
	
	public void RequestWWW(string _url, System.Action<WWW> OnFetchSuccess = null, System.Action<string> OnFetchFail = null)
	{
		StartCoroutine(requestWWW(_url, OnFetchSuccess, OnFetchFail));
	}
	IEnumerator requestWWW(string _url, System.Action<WWW> OnFetchSuccess = null, System.Action<string> OnFetchFail = null)
	{
		WWW wwwPost = new WWW(_url);
		
		float stop = Time.time + this.waitTime;
		string tResult = string.Empty;
		while(!wwwPost.isDone && stop > Time.time)
		{	
			yield return new WaitForSeconds(this.yieldWait);
		}
		
		if(!wwwPost.isDone)
		{
			tResult = "Not Done!";
		}
		else if(wwwPost.error != null)
		{
			tResult = "Some Error: " + wwwPost.error;
		}
		else if(OnFetchSuccess != null)
		{
			OnFetchSuccess(wwwPost);
		}
		
		if(!tResult.Equals(string.Empty) && OnFetchFail != null)
		{
			OnFetchFail(tResult);
		}
	}
	
}
