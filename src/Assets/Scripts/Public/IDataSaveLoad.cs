/*
 * Internal key-value storage for ints, strings and floats; each getter takes a default, and keys
 * can be tested, deleted or all cleared.
 */
using UnityEngine;

internal interface IDataSaveLoad
{
	void SetInt(string _key, int _value);

	int GetInt(string _key, int _defaultValue);

	void SetString(string _key, string _value);

	string GetString(string _key, string _defaultValue);

	void SetFloat(string _key, float _value);

	float GetFloat(string _key, float _defaultValue);

	bool HasKey(string _key);

	void DeleteKey(string _key);

	void DeleteAll();
}
