/*
 * Looks up suit resource rows from the CSV/SuitResourcesPath table by numeric role type and suit
 * index.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class SuitResourceManager
{
    private IList<SuitResourcePath> suitResourceLst;
    public IList<SuitResourcePath> SuitResourceLst
    {
        get
        {
            // Loaded on first access and cached for every later read.
            if (null == suitResourceLst)
            {
                suitResourceLst = CSVTools.LoadAndAnalyse<SuitResourcePath>("CSV/SuitResourcesPath");
            }
            return suitResourceLst;
        }
    }

    private SuitResourceManager() { }

    public SuitResourcePath GetSuitResourceInfo(int _roleType, int _suitIndex)
    {
        SuitResourcePath info = null;

        for (int i = 0; i < SuitResourceLst.Count; i++)
        {
            // Rows hold the role as a name, so each name is converted to its numeric type before
            // comparing. The first row matching both keys wins, and the result is null when none
            // does.
            if (GameLogicNew.RoleLogicNew.HeroType.GetTypeByName(SuitResourceLst[i].RoleTypeName) == _roleType
                && SuitResourceLst[i].SuitIndex == _suitIndex)
            {
                info = SuitResourceLst[i];
                break;
            }
        }

        return info;
    }

    public string GetTexName(int _roleType, int _suitIndex)
    {
        // Expects a matching row. Trailing carriage returns and newlines are trimmed from the
        // stored path.
        return GetSuitResourceInfo(_roleType, _suitIndex).TexPath.TrimEnd('\r', '\n');
    }
}
