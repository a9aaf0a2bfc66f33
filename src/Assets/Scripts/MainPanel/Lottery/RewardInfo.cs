/*
 * Holds the amount and name labels of one summary reward entry.
 */
using UnityEngine ;

public class RewardInfo : MonoBehaviour
{
	public UILabel CountDescTxt ;
	public UILabel NameTxt ;
}
