/*
 * Fills two labels from string lists, appending a tab after each entry, so ["a","b"] becomes
 * "a\tb\t" and an empty list gives an empty label, then shows the panel. Invoke_Close only hides
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleInfoTip : MonoBehaviour
{
    [SerializeField]
    private UILabel roleDesc;
    [SerializeField]
    private UILabel chipDesc;

    public void Show(IList<string> _roleDesc, IList<string> _chipDesc)
    {
        string _str = string.Empty;
        for (int i = 0; i < _roleDesc.Count; i++)
        {
            _str += _roleDesc[i] + "\t";
        }

        ExMethod.SetText(this.roleDesc, _str);
        string _str1 = string.Empty;
        for (int i = 0; i < _chipDesc.Count; i++)
        {
            _str1 += _chipDesc[i] + "\t";
        }

        ExMethod.SetText(this.chipDesc, _str1);
        gameObject.SetActive(true);
    }

    public void Invoke_Close()
    {
        gameObject.SetActive(false);
    }
}
