/*
 * Five MudTrp variants whose values match their suffixes, 1 to 5.
 */
using UnityEngine;

public enum MudTrpType
{
	MudTrp1 = 1,
	MudTrp2,
	MudTrp3,
	MudTrp4,
	MudTrp5
}
