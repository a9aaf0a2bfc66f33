/*
 * Loads the quiz setup from the text asset at CSV/Questions. The settings row becomes a
 * QuestionSetting, and each later question row becomes a Question stored under a sequential ID.
 * RandomQuestions then deals out rounds of distinct questions from that dictionary. All loading
 * happens in the QuestionConfig constructor, so QSetting and QuestionDic are ready once the object
 * exists.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

public class QuestionSetting
{
    public QuestionSetting(int _times, int _eachTime, int _gems, int _counts, int _ver)
    {
        DailyTimes = _times;
        CountsEachTime = _eachTime;
        GemsForEachReset = _gems;
        MaxResetCounts = _counts;
        Version = _ver;
    }

    /// <summary>
    /// Builds the settings from the text fields of the settings row. Any field that is not an
    /// integer makes int.Parse throw, and the version string is packed into one int.
    /// </summary>
    public QuestionSetting(string _times, string _eachTime, string _gems, string _counts, string _ver)
    {
        DailyTimes = int.Parse(_times);
        CountsEachTime = int.Parse(_eachTime);
        GemsForEachReset = int.Parse(_gems);
        MaxResetCounts = int.Parse(_counts);
        int version = 0;
        string[] verStr = _ver.Split('.');
        // Each dotted part is multiplied by a power of ten, counting down from the number of parts
        // to 1. For "1.2.3" that gives 1*1000 + 2*100 + 3*10 = 1230, and "1.0.0" gives 1000.
        for (int i = 0; i < verStr.Length; i++)
        {
            version += int.Parse(verStr[i]) * (int)UnityEngine.Mathf.Pow(10, verStr.Length - i);
        }
        Version = version;
    }

    /** 每天最大参与的次数 */
    public int DailyTimes { get; private set; }

    /** 每次获得题目个数 */
    public int CountsEachTime { get; private set; }

    /** 每次重置答题需要的金币 */
    public int GemsForEachReset { get; private set; }

    /** 每次最大重置次数 */
    public int MaxResetCounts { get; private set; }

    /** 题目版本，根据该版本判断答题缓存的题目是否失效 */
    public int Version { get; private set; }
}

public class QuestionConfig
{
    public QuestionConfig()
    {
        loadCsvInfo();
    }

    public QuestionSetting QSetting { get; private set; }

    public IDictionary<int, Question> QuestionDic { get; private set; }

    private void loadXmlInfo()
    {
        UnityEngine.TextAsset txtAssets = (UnityEngine.TextAsset)(UnityEngine.Resources.Load("XML/Questions"));

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(txtAssets.text);

        XmlElement xe = (XmlElement)xmlDoc.SelectSingleNode("Questions");

        QSetting = new QuestionSetting(xe.GetAttributeValue("DailyTimes", "3"),
                                        xe.GetAttributeValue("CountsEachTime", "5"),
                                        xe.GetAttributeValue("GemsForEachReset", "1"),
                                        xe.GetAttributeValue("MaxResetCounts", "10"),
                                        xe.GetAttributeValue("Version", "1.0.0"));

        QuestionDic = new Dictionary<int, Question>();

        XmlNodeList xnl = xe.SelectNodes("Question");
        XmlElement subNode = null;
        for (int i = 0; i < xnl.Count; i++)
        {
            subNode = (XmlElement)xnl[i];
            IList<string> content = new List<string>();
            for (int c = 0; c < 4; c++)
            {
                content.Add(string.Empty);
            }
            XmlNodeList posNodeLst = subNode.SelectNodes("Option");
            XmlElement posNode = null;
            for (int j = 0; j < posNodeLst.Count; j++)
            {
                posNode = (XmlElement)posNodeLst[j];
                content[int.Parse(posNode.GetAttributeValue("Index", string.Empty))] = posNode.GetAttributeValue("Content", string.Empty);
            }
            Question q = new Question(subNode.GetAttributeValue("ID", string.Empty), subNode.GetAttributeValue("Content", string.Empty), subNode.GetAttributeValue("Answer", string.Empty), content);
            QuestionDic.Add(q.QID, q);
        }

        UnityEngine.Resources.UnloadAsset(txtAssets);
    }

    /// <summary>
    /// Splits the asset on '\n'. The fifth field-row at index 3 holds the five settings, and rows
    /// from index 8 onward hold questions as the question text followed by its option fields.
    /// </summary>
    private void loadCsvInfo()
    {
        UnityEngine.TextAsset csvAssets = (UnityEngine.TextAsset)(UnityEngine.Resources.Load("CSV/Questions"));
        string[] strLines = csvAssets.text.Split('\n');

        string[] attrStr = strLines[3].Split(',');
        QSetting = new QuestionSetting(attrStr[0], attrStr[1], attrStr[2], attrStr[3], attrStr[4]);

        QuestionDic = new Dictionary<int, Question>();

        int questionIdx = 8;
        for (int i = questionIdx; i < strLines.Length; i++)
        {
            string[] questionItem = strLines[i].Split(',');

            // Rows with fewer than five comma fields are skipped. This covers blank lines and
            // short trailing rows, so a question row needs its text plus at least four options.
            if (questionItem.Length < 5)
            {
                continue;
            }

            IList<string> content = new List<string>();
            for (int c = 1; c < questionItem.Length; c++)
            {
                content.Add(questionItem[c]);
            }
            // The ID comes from the row position, not from a counter. Row index 8 becomes QID 1
            // and row 9 becomes QID 2, so a skipped row leaves a gap in the IDs. The answer
            // argument is always 0 here.
            Question q = new Question(i - questionIdx + 1, questionItem[0], 0, content);
            QuestionDic.Add(q.QID, q);
        }

        UnityEngine.Resources.UnloadAsset(csvAssets);
    }

    /// <summary>
    /// Returns _turn lists, each holding _count different questions. A question may still appear in
    /// more than one list. _count must not exceed the number of loaded questions, or the retry loop
    /// below can never finish a list.
    /// </summary>
    public IList<IList<Question>> RandomQuestions(int _turn, int _count)
    {
        IList<IList<Question>> ret = new List<IList<Question>>();
        for (int i = 0; i < _turn; i++)
        {
            IList<Question> lst = new List<Question>();
            IList<int> idxLst = new List<int>();
            for (int j = 0; j < _count; j++)
            {
                int qid = QuestionDic.RandKey();
                // A repeated key is rejected and j is stepped back, so the same slot is drawn
                // again until an unused question comes up.
                if (idxLst.Contains(qid))
                {
                    j--;
                    continue;
                }
                idxLst.Add(qid);
                lst.Add(QuestionDic[qid]);
            }
            ret.Add(lst);
        }
        return ret;
    }
}
