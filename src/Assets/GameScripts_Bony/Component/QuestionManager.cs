/// <summary>
/// Holds one lazily created QuestionConfig, so the question file is read only once, when m_pIns is
/// first used. The null check is repeated inside the lock so that two threads racing past the first
/// check still build only one instance.
/// </summary>
public class QuestionManager
{
    #region members declare

    private static readonly object lockHelper = new object();

    private QuestionManager()
    {
        init();
    }

    #endregion

    #region members property

    private static QuestionManager _pIns = null;

    public static QuestionManager m_pIns
    {
        get
        {
            if (_pIns == null)
            {
                lock (lockHelper)
                {
                    if (_pIns == null)
                    {
                        _pIns = new QuestionManager();
                    }
                }
            }
            return _pIns;
        }

        private set { }
    }

    public QuestionConfig Config { get; private set; }

    private void init()
    {
        Config = new QuestionConfig();
    }
    #endregion
}
