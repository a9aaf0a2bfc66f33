using System;
using System.Collections.Generic;

namespace Broadcast
{
    /// <summary>
    /// Holds one multicast delegate per string key. A key's delegate type is fixed by its first
    /// listener. Adding, removing or broadcasting on the same key with a different signature fails
    /// the cast with InvalidCastException.
    /// </summary>
    public class BroadcastMsg
    {

        private static BroadcastMsg _instance;

        private Dictionary<string, Delegate> table = new Dictionary<string, Delegate>();

        public BroadcastMsg() { }

        public static BroadcastMsg Instance
        {
            get
            {
                // Created lazily on first access.
                if (_instance == null)
                {
                    _instance = new BroadcastMsg();
                }
                return _instance;
            }
        }

        #region  注册处理程序
        /// <summary>
        /// 注册监听      同时处理多个消息   同时发送多种消息    统一処理 即将消息分类 以实现统一处理
        /// </summary>
        /// <param name="key">将消息绑定到响应函数</param>
        /// <param name="callback">类型为Callback  无参</param>
        public void AddListener(string key, Callback callback)
        {
            // Makes sure the key exists with a null entry so the indexer read below cannot throw;
            // null combined with callback yields just callback.
            AllocDelegate(key);
            // Combining does not check for duplicates: adding the same callback twice makes it run
            // twice per broadcast.
            table[key] = (Callback)table[key] + callback;
        }

        /// <summary>
        /// 注册监听      同时处理多个消息   同时发送多种消息    统一処理 即将消息分类 以实现统一处理
        /// </summary>
        /// <typeparam name="T">传入类型名</typeparam>
        /// <param name="key">将消息绑定到响应函数</param>
        /// <param name="callback">类型为Callback 单参</param>
        public void AddListener<T>(string key, Callback<T> callback)
        {
            AllocDelegate(key);
            table[key] = (Callback<T>)table[key] + callback;
        }

        /// <summary>
        /// 注册监听      同时处理多个消息   同时发送多种消息    统一処理 即将消息分类 以实现统一处理
        /// </summary>
        /// <typeparam name="T">第一个传入类型名</typeparam>
        /// <typeparam name="U">第二个传入类型名</typeparam>
        /// <param name="key">将消息绑定到响应函数</param>
        /// <param name="callback">类型为Callback 双参</param>
        public void AddListener<T, U>(string key, Callback<T, U> callback)
        {
            AllocDelegate(key);
            table[key] = (Callback<T, U>)table[key] + callback;
        }

        /// <summary>
        /// 注册监听      同时处理多个消息   同时发送多种消息    统一処理 即将消息分类 以实现统一处理
        /// </summary>
        /// <typeparam name="T">第一个传入类型名</typeparam>
        /// <typeparam name="U">第二个传入类型名</typeparam>
        /// <typeparam name="W">第三个传入类型名</typeparam>
        /// <param name="key">将消息绑定到响应函数</param>
        /// <param name="callback">类型为Callback 三参</param>
        public void AddListener<T, U, W>(string key, Callback<T, U, W> callback)
        {
            AllocDelegate(key);
            table[key] = (Callback<T, U, W>)table[key] + callback;
        }
        #endregion

        #region 移除处理程序
        /// <summary>
        /// 移除监听    不再处理某些消息
        /// </summary>
        /// <param name="key">将消息绑定到响应函数</param>
        /// <param name="callback">类型为Callback </param>
        public void ReleaseListener(string key, Callback callback)
        {
            // An unknown key is ignored. Removing a callback that was never added leaves the list
            // unchanged.
            if (!table.ContainsKey(key))
            {
                return;
            }

            // Removing the last callback leaves a null entry; the key itself stays in the table.
            table[key] = (Callback)table[key] - callback;
        }

        /// <summary>
        /// 移除监听    不再处理某些消息
        /// </summary>
        /// <typeparam name="T">传入类型</typeparam>
        /// <param name="key">将消息绑定到响应函数</param>
        /// <param name="callback">类型为Callback </param>
        public void ReleaseListener<T>(string key, Callback<T> callback)
        {
            if (!table.ContainsKey(key))
            {
                return;
            }

            table[key] = (Callback<T>)table[key] - callback;
        }

        /// <summary>
        /// 移除监听    不再处理某些消息
        /// </summary>
        /// <typeparam name="T">第一个传入类型</typeparam>
        /// <typeparam name="U">第二个传入类型</typeparam>
        /// <param name="key">将消息绑定到响应函数</param>
        /// <param name="callback">双参数响应函数 </param>
        public void ReleaseListener<T, U>(string key, Callback<T, U> callback)
        {
            if (!table.ContainsKey(key))
            {
                return;
            }

            table[key] = (Callback<T, U>)table[key] - callback;
        }

        /// <summary>
        /// 移除监听    不再处理某些消息
        /// </summary>
        /// <typeparam name="T">第一个传入类型</typeparam>
        /// <typeparam name="U">第二个传入类型</typeparam>
        /// <typeparam name="W">第三个传入类型</typeparam>
        /// <param name="key">将消息绑定到响应函数</param>
        /// <param name="callback">三参数响应函数 </param>
        public void ReleaseListener<T, U, W>(string key, Callback<T, U, W> callback)
        {
            if (!table.ContainsKey(key))
            {
                return;
            }

            table[key] = (Callback<T, U, W>)table[key] - callback;
        }

        /// <summary>
        /// 移除监听 
        /// </summary>
        /// <param name="key">将消息绑定到响应函数</param>
        public void ReleaseListener(string key)
        {
            // Drops the key and every listener on it, whatever their signature.
            ReleaseDelegate(key);
        }
        #endregion

        #region 发送消息
        /// <summary>
        /// 广播某种消息    编码级别  调用处
        /// </summary>
        /// <param name="key">消息类型</param>
        public void Broadcast(string key)
        {
            // Broadcasting a key nobody listens to still adds a null entry for it, so the table
            // keeps every key ever broadcast.
            AllocDelegate(key);
            // Null means no listeners, so nothing is invoked. Listeners run synchronously, in the
            // order they were added.
            if (table[key] != null)
            {
                ((Callback)table[key])();
            }
        }

        /// <summary>
        /// 广播某种消息    编码级别  调用处
        /// </summary>
        /// <typeparam name="T">传入类型</typeparam>
        /// <param name="key">消息类型</param>
        /// <param name="arg1">消息由此类型参数发出</param>
        public void Broadcast<T>(string key, T arg1)
        {
            AllocDelegate(key);
            if (table[key] != null)
            {
                ((Callback<T>)table[key])(arg1);
            }
        }

        /// <summary>
        /// 广播某种消息    编码级别  调用处
        /// </summary>
        /// <typeparam name="T">第一个传入类型</typeparam>
        /// <typeparam name="U">第二个传入类型</typeparam>
        /// <param name="key">消息类型</param>
        /// <param name="arg1">消息由此类型参数发出</param>
        /// <param name="arg2">消息由此类型参数发出</param>
        public void Broadcast<T, U>(string key, T arg1, U arg2)
        {
            AllocDelegate(key);
            if (table[key] != null)
            {
                ((Callback<T, U>)table[key])(arg1, arg2);
            }
        }

        /// <summary>
        /// 广播某种消息    编码级别  调用处
        /// </summary>
        /// <typeparam name="T">第一个传入类型</typeparam>
        /// <typeparam name="U">第二个传入类型</typeparam>
        /// <typeparam name="W">第三个传入类型</typeparam>
        /// <param name="key">消息类型</param>
        /// <param name="arg1">消息由此类型参数发出</param>
        /// <param name="arg2">消息由此类型参数发出</param>
        /// <param name="arg3">消息由此类型参数发出</param>
        public void Broadcast<T, U, W>(string key, T arg1, U arg2, W arg3)
        {
            AllocDelegate(key);
            if (table[key] != null)
            {
                ((Callback<T, U, W>)table[key])(arg1, arg2, arg3);
            }
        }
        #endregion

        /// <summary>
        /// Removes every key and listener at once; later broadcasts simply find no listeners.
        /// </summary>
        public void CleanUp()
        {
            table.Clear();
        }

        #region 内部函数
        /// <summary>
        /// Shared by add and broadcast so both can read table[key] without a missing-key check.
        /// </summary>
        private void AllocDelegate(string key)
        {
            if (!table.ContainsKey(key))
            {
                table.Add(key, null);
            }
        }

        private void ReleaseDelegate(string key)
        {
            if (table.ContainsKey(key))
            {
                table[key] = null;
                table.Remove(key);
            }
        }
        #endregion
    }
}
