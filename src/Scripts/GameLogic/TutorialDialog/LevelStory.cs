/*
 * Story dialog for one level. Init must run before ContentLst is first read, because it sets the
 * CSV name "StoryLv" plus the level id. Every row gets a null action, because LevelStoryBase
 * advances the lines itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelStory : LevelStoryBase
{
    public void Init(int _levelId)
    {
        contentFileName = "StoryLv" + _levelId;
    }

    public override List<Content> ContentLst
    {
        get
        {
            if (contentLst == null)
            {
                var preContentLst = CSVTools.LoadAndAnalyse<TutorialDialogContent>("CSV/" + contentFileName);
                contentLst = new List<Content>();
                int i = 0;
                // The loop adds every row except the last, which is added after it, so the result
                // is every row in order. The CSV must have at least one row.
                for (i = 0; i < preContentLst.Count - 1; ++i)
                {
                    contentLst.Add(new Content(preContentLst[i], null));
                }
                contentLst.Add(new Content(preContentLst[i], null));
            }
            return contentLst;
        }
    }
}
