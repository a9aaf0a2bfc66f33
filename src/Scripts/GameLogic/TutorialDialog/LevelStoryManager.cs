/*
 * Loads the story configuration once and keeps one LevelStory component per level id, creating its
 * GameObject on first request and resetting it on reuse. The constructor is private, so the
 * instance comes through Singleton<LevelStoryManager>. Recording played levels is gated by
 * allowMultiLevelStoryState. That flag stays false in this code, so RecordPlay writes nothing and
 * IsLevelPlayed returns false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelStoryManager
{
    /// <summary>
    /// Rows are indexed by level index, not by level id.
    /// </summary>
    private IList<StoryLvConfig> storyLvConfigLst;
    private LevelStory curLevelStory;
    /// <summary>
    /// This list runs parallel to levelStoryLst: the id at index i belongs to the story at index i.
    /// </summary>
    private IList<int> levelStoryIdLst;
    private IList<LevelStory> levelStoryLst;

    public IList<StoryLvConfig> StoryLvConfigLst
    {
        get
        {
            if (storyLvConfigLst == null)
            {
                storyLvConfigLst = CSVTools.LoadAndAnalyse<StoryLvConfig>("CSV/StoryLvConfig");
            }
            return storyLvConfigLst;
        }
    }

    private LevelStoryManager()
    {
        levelStoryLst = new List<LevelStory>();
        levelStoryIdLst = new List<int>();
    }

    public bool ContainStory(int _levelIndex)
    {
        // The bounds check comes first. For example, with 10 rows, index 10 returns false instead
        // of throwing.
        return StoryLvConfigLst.Count > _levelIndex && StoryLvConfigLst[_levelIndex].HasStory == 1;
    }

    public LevelStory GetCurLeveStory(int _levelId)
    {
        if (!levelStoryIdLst.Contains(_levelId))
        {
            levelStoryIdLst.Add(_levelId);
            GameObject go = new GameObject("StoryLv" + _levelId);
            LevelStory levelStory = go.AddComponent<LevelStory>();
            levelStory.Init(_levelId);
            curLevelStory = levelStory;
            levelStoryLst.Add(levelStory);
            return curLevelStory;
        }
        // The id is known to be present here, so the loop always finds its position in the
        // parallel list.
        int index = 0;
        for (int i = 0; i < levelStoryIdLst.Count; ++i)
        {
            if (levelStoryIdLst[i] == _levelId)
            {
                index = i;
                break;
            }
        }

        curLevelStory = levelStoryLst[index];
        curLevelStory.Reset();
        return curLevelStory;
    }

    private bool allowMultiLevelStoryState = false;
    public void RecordPlay(int _levelId)
    {
        if (!allowMultiLevelStoryState)
            return;
        // The key is spelled "LevelPaly"; reading and writing must use the same spelling.
        LocalInfoLogic.m_pIns.SetInt("LevelPaly" + _levelId, 1);
    }

    public bool IsLevelPlayed(int _levelId)
    {
        if (!allowMultiLevelStoryState)
            return false;
        return LocalInfoLogic.m_pIns.GetInt("LevelPaly" + _levelId, 0) == 1;
    }
}
