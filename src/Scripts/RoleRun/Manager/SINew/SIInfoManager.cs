/*
 * Lazily created singleton holding the study item configuration and a map of running study items,
 * each created on first read of its property. GetStudyItemConfigInfo looks an item type up through
 * SIConfig, so it works even if the config was never accessed before.
 */
using UnityEngine;

//负责所有的studyitem的相关信息
public class SIInfoManager
{
    #region life cycle
    private SIInfoManager() { }
    private static readonly object lockHelper = new object();
    static SIInfoManager _pIns = null;
    public static SIInfoManager m_pIns
    {
        get
        {
            // Double-checked locking: the inner check stops two threads that both saw null from
            // each creating an instance.
            if (_pIns == null)
            {
                lock (lockHelper)
                {
                    if (_pIns == null)
                        _pIns = new SIInfoManager();
                }
            }
            return _pIns;
        }
        private set { return; }
    }
    #endregion

    #region private data
    private StudyItemConfig _siConfig;
    private StudyItemMap _siRunning;
    #endregion

    #region public method
    public StudyItemBase GetStudyItemConfigInfo(StudyItemType _studyItemType)
    {
        return SIConfig.GetStudyItemConfigInfo(_studyItemType);
    }
    #endregion

    #region properties and deletegate
    public StudyItemConfig SIConfig
    {
        get
        {
            if (_siConfig == null)
            {
                _siConfig = new StudyItemConfig();
            }
            return _siConfig;
        }
        private set
        {
            _siConfig = value;
        }
    }

    public StudyItemMap SIRunning
    {
        get
        {
            if (_siRunning == null)
            {
                _siRunning = new StudyItemMap();
            }
            return _siRunning;
        }
        private set
        {
            _siRunning = value;
        }
    }

    #endregion
}
