/*
 * Implements IDataSaveLoad by forwarding every call unchanged to the same-named PGPlayerPrefs
 * method, with no key prefixing or caching. Every member is virtual, so a subclass such as
 * LocalInfoLogic can redirect storage by overriding it.
 */
using UnityEngine;


public class LocalInfoBase : IDataSaveLoad 
{
    public LocalInfoBase()
    {
    }

    #region IDataSaveLoad
    /// <summary>
    /// 如果已存在_key，会覆盖当前_key的值
    /// </summary>
    public virtual void SetInt(string _key, int _value)
    {
        PGPlayerPrefs.SetInt(_key, _value);
    }

    /// <summary>
    /// The default is passed through to PGPlayerPrefs and is not stored.
    /// </summary>
    public virtual int GetInt(string _key, int _defaultValue)
    {
        return PGPlayerPrefs.GetInt(_key, _defaultValue);
    }

    /// <summary>
    /// 如果已存在_key，会覆盖当前_key的值
    /// </summary>
    public virtual void SetString(string _key, string _value)
    {
        PGPlayerPrefs.SetString(_key, _value);
    }

    public virtual string GetString(string _key, string _defaultValue)
    {
        return PGPlayerPrefs.GetString(_key, _defaultValue);
    }

    /// <summary>
    /// 如果已存在_key，会覆盖当前_key的值
    /// </summary>
    public virtual void SetFloat(string _key, float _value)
    {
        PGPlayerPrefs.SetFloat(_key, _value);
    }

    public virtual float GetFloat(string _key, float _defaultValue)
    {
        return PGPlayerPrefs.GetFloat(_key, _defaultValue);
    }

    public virtual bool HasKey(string _key)
    {
        return PGPlayerPrefs.HasKey(_key);
    }

    public virtual void DeleteKey(string _key)
    {
        PGPlayerPrefs.DeleteKey(_key);
    }

    /// <summary>
    /// No key filtering happens here: the whole PGPlayerPrefs store is cleared, not only keys this
    /// class wrote.
    /// </summary>
    public virtual void DeleteAll()
    {
        PGPlayerPrefs.DeleteAll();
    }
    #endregion
}
