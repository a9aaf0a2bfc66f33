// Stand-in for the Prime31 plugin's MonoBehaviourGUI (base of its demo GUI managers): a plain MonoBehaviour.
namespace Prime31
{
	public class MonoBehaviourGUI : UnityEngine.MonoBehaviour
	{
	}
}
