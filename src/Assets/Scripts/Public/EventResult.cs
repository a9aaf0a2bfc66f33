/// <summary>
/// Delegate types for event callbacks, each fixing the payload a listener receives: none, strings,
/// pay items, share results or server info.
/// </summary>
public delegate void EventResultNoParam(); 
public delegate void EventResult(params string[] strs);
public delegate void EventResultWithPayItem(PayItem payItem); 
public delegate void EventResultWithPayItemResult(PayItem payItem, bool success); 
public delegate void EventResultWithShare(Platform platform, string result);
public delegate void EventResultWithServerInfo(ServerInfo info);
