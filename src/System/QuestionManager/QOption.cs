/*
 * Wraps a copied list of answer options with indexed reads, a count that is zero for a null list,
 * and a tab-separated dump of all options.
 */
using System.Collections.Generic;

public class QOption<T>
{
    private IList<T> optionLst;

    public QOption( params T[] _options )
    {
        optionLst = new List<T>();
        for (int i = 0; i < _options.Length; i++)
        {
            optionLst.Add(_options[i]);
        }
    }

    public QOption( IList<T> _options )
    {
        optionLst = new List<T>();
        for (int i = 0; i < _options.Count; i++)
        {
            optionLst.Add(_options[i]);
        }
    }

    /// <summary>
    /// Returns the internal list itself, so changes made through it alter the options.
    /// </summary>
    public IList<T> GetOptionLst()
    {
        return optionLst;
    }

    public T this[int _index]
    {
        get
        {
            return optionLst[_index];
        }
    }


    public string GetString()
    {
        var tRes = string.Empty;
        for (int i = 0; i < optionLst.Count; i++)
        {
            // Each option is followed by two tabs, including the last one.
            tRes += optionLst[i].ToString() + "\t\t";
        }
        return tRes;
    }

    public int GetCount()
    {
        return optionLst == null ? 0 : optionLst.Count;
    }
}
