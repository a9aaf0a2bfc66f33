/*
 * Base class for MonoBehaviour singletons. instance returns the cached component, otherwise an
 * active component of type T found in the scene, otherwise a new GameObject named "Singleton_"
 * plus the type name that carries T. Awake caches the first instance to awaken. OnApplicationQuit
 * clears the cache so the next lookup starts fresh.
 */
using UnityEngine;
/// <summary>
/// 需要自动构造的 单例--管理器预制内容(外部修改预制体内容不可能)
/// 有这种单例--夯实当前代码逻辑
/// </summary>
/// <typeparam name="T">The 1st type parameter.对应类</typeparam>
public abstract class MonoSingleton<T> : MonoBehaviour 
    where T : MonoSingleton<T>
{
    private static T _instance;

    /// <summary>
    /// 可能需要保护无参的构造函数 无缺少任何类型
    /// </summary>
    protected MonoSingleton() { }
	static MonoSingleton() { }
    public static T instance
    {
		//外部调用静态实例化
        get
        {
            if (_instance == null)
            {
                // A component found this way does not have Init called by this getter.
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    // Adding the component runs its Awake immediately, which already caches it;
                    // Init then runs once on the new instance.
                    _instance = new GameObject("Singleton_" + typeof(T).ToString(),
                       typeof(T)).GetComponent<T>();
					
                    _instance.Init();

                }
              }  
            return _instance;
        }
    }
    //Awake只会执行一次，而Start则可以执行0~n次。
    //我在用FindObjectOfType把其他脚本找出来的时候，
    //FindObjectOfType只能找出Hierarchy上激活的物体（不会找出预置件，也不会找出被关闭的物体）
	private void Awake()
	{
		// The first instance to awaken wins; later duplicates are neither destroyed nor cached.
		if(_instance==null)
		{
			_instance = this as T;
		}
	}
	
    protected virtual void Init() { }
    /// <summary>
    /// 程序退出时移除此单例。
    /// </summary>
    private void OnApplicationQuit()
    {
        _instance = null;
    }
}
