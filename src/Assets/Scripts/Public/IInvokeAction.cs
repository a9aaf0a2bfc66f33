/*
 * A single hook for triggering an implementer's next action.
 */
using UnityEngine;

public interface IInvokeAction
{
	void Invoke_NextAction();
}
