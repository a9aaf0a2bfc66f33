/*
 * Fetches a server date string when the component starts and whenever the app resumes. It raises
 * OnGetServerTimeSuccess with the text after "DATE:". A request times out after 20 s. Failures
 * retry from a shared budget of two, and after that OnGetServerTimeFailed fires. Awake stores the
 * instance in m_pIns and keeps it across scene loads.
 */
using UnityEngine;
using System.Collections;

public class ServerTime : MonoBehaviour
{

    public static ServerTime m_pIns;

    #region ---------event---------

    public static event EventResult OnGetServerTimeSuccess;

    public static event EventResult OnGetServerTimeFailed;
    #endregion ---------event---------

    private float waitTime = 20f;

    private float yieldWait = 0.5f;

    private string dateString = string.Empty;

    /// <summary>
    /// Shared by every request, including those started on resume. Once it reaches 0, a later
    /// failure raises the failed event at once.
    /// </summary>
    private int requestTimes = 2;

    #region ---------public interface---------
    public string DateString
    {
        get { return dateString; }
    }
    #endregion ---------public interface---------

    private static readonly string url = "http://time.example/servertime.php";

    #region ------------------monobehaviour---------------
    void Awake()
    {
        m_pIns = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        StartCoroutine(this.RequestServerTime());

    }

    /// <summary>
    /// Only resuming (_pause false) starts a request; pausing does nothing.
    /// </summary>
    void OnApplicationPause(bool _pause)
    {
        if (!_pause)
        {
            StartCoroutine(this.RequestServerTime());
        }
    }
    #endregion ------------------monobehaviour---------------
    public IEnumerator RequestServerTime()
    {
        WWW wwwPost = new WWW(url);

        float stop = Time.time + waitTime;

        // Checks every yieldWait seconds until the download finishes or waitTime has passed.
        while (!wwwPost.isDone && (stop > Time.time))
        {
            yield return new WaitForSeconds(yieldWait);
        }
        if (!wwwPost.isDone)
        {
            dateString = string.Empty;
            //get server time failed.. 

        }
        else if (wwwPost.error != null)
        {
            dateString = string.Empty;
        }
        else if (wwwPost.text.StartsWith("DATE:"))
        {
            // Replace removes every "DATE:" in the reply. A reply of just "DATE:" leaves an empty
            // string, but the success event still fires, and then the check below also treats it
            // as a failure.
            dateString = wwwPost.text.Replace("DATE:", "");
            if (OnGetServerTimeSuccess != null)
            {
                OnGetServerTimeSuccess(new string[] { dateString });
            }

        }
        else
        {
            dateString = string.Empty;
        }
        // An empty string from any branch leads to a retry in a new coroutine or, once the budget
        // is spent, to the failed event.
        if (dateString == string.Empty)
        {
            if (requestTimes > 0)
            {
                requestTimes--;
                StartCoroutine(RequestServerTime());
            }
            else
            {
                if (OnGetServerTimeFailed != null)
                {
                    // The failed event receives a one-element array holding the empty string.
                    OnGetServerTimeFailed(new string[] { dateString });
                }
            }
        }
    }
}
