/*
 * Lists of T cached per key S, with registration, Get and Cache; S must derive from T.
 */
using System.Collections.Generic;

public interface IPoolManager<S, T> where S : T
{
	void AddRegist(S _keyType, T _valueType);

	void RemoveRegist(S _keyType, T _valueType);

	IDictionary<S, IList<T>> CachePool { get; set; }

	T Get(S _key);

	void Cache(S _key, T _value);
}
