using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Reflection;
using LitJson;
using System.Xml;

public static class ExMethod
{
	/// <summary>
	/// Only the grades S, A, B and C are mapped. GetSuitRateSpr throws KeyNotFoundException for any
	/// other string, lowercase included.
	/// </summary>
	private readonly static IDictionary<string,string> suitRateSprMap = new Dictionary<string, string>(){
		{"S","Icon_S"},
		{"A","Icon_A"},
		{"B","Icon_B"},
		{"C","Icon_C"},
	};

	/// <summary>
	/// 转化为首字母大写的字符串
	/// </summary>
	/// <returns>返回首字母大写的字符串</returns>
	/// <param name="_str">要转化的字符串</param>
	public static string FirstToUpper(this string _str)
	{
		// Only ASCII a-z is shifted. Subtracting 32 maps 'a' (97) to 'A' (65). The first character
		// is read unconditionally, so the string must be non-empty.
		if (_str[0] >= 'a' && _str[0] <= 'z')
		{
			return ((char)(_str[0] - 32)).ToString() + _str.Substring(1);
		}
		else
		{
			return _str;
		}
	}

	/// <summary>
	/// 这种方法如果为空就返回零
	/// </summary>
	/// <returns>The int32.</returns>
	/// <param name="val">Value.</param>
	public static Int32 ToInt32(this string val)
	{
		// Both null and unparsable text give 0, so "abc" and "0" cannot be told apart. Parsing
		// uses the current culture.
		if (string.IsNullOrEmpty(val)) return 0;
		Int32 i;
		Int32.TryParse(val, out i);
		return i;
	}
    
	
	/// <summary>
	/// 这种方法如果为空就返回零
	/// </summary>
	/// <returns>The single.</returns>
	/// <param name="val">Value.</param>
	public static Single ToSingle(this string val)
	{
		if (string.IsNullOrEmpty(val)) return 0;
		Single s;
		// The invariant culture makes "1.5" parse the same way on every device locale. A failed
		// parse gives 0.
		Single.TryParse(val, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s);
		return s;
	}
    
	/// <summary>
	/// 这种方法如果为空就返回零
	/// </summary>
	/// <returns>The boolean.</returns>
	/// <param name="val">Value.</param>
	public static Boolean ToBool(this string val)
	{
		if (string.IsNullOrEmpty(val)) return false;
		Boolean b;
		// Boolean.TryParse accepts "true" or "false" in any letter case. Anything else gives
		// false.
		Boolean.TryParse(val, out b);
		return b;
	}

	/// <summary>
	/// 设置相机的可视区域
	/// </summary>
	/// <param name="camera">Camera.</param>
	/// <param name="_near">Near.</param>
	/// <param name="_far">Far.</param>
	public static void SetViewArea(this Camera camera, float _near = 0.0f, float _far = 0.0f)
	{
		camera.nearClipPlane = _near;
		camera.farClipPlane = _far;
	}

	/// <summary>
	/// 获取到Clone,如果动态加载了预设则返回预设,否则就返回直接的齿轮的部分
	/// </summary>
	/// <param name="trans">Trans.</param>
	public static Transform GetWholeTrans(this Transform trans)
	{
		Transform _backTrans = trans;
		// This walks up to the nearest ancestor, or self, whose name ends with Unity's "(Clone)"
		// instantiate suffix. Without one it stops at the root.
		while (_backTrans.parent != null)
		{
			if (_backTrans.gameObject.name.EndsWith("(Clone)")) break;
			_backTrans = _backTrans.parent;
		}
		return _backTrans;
	}

	/// <summary>
	/// 获得数组内的指定索引的值，请确保该下表当前存在,
	/// 当传进来的值超出上限就会返回数组第一个
	/// </summary>
	/// <returns>The arr value by index.</returns>
	/// <param name="arr">Arr.</param>
	/// <param name="_index">_index.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T GetArrValueByIndex<T>(this T[] arr, int _index = (int)0)
	{
		// An out-of-range index falls back to element 0, so an empty array still throws.
		if ((_index >= 0) && (_index < arr.Length))
		{
			return arr[_index];
		}
		else
		{
			return arr[0];
		}
	}

	/// <summary>
	/// 获得时间的描述
	/// </summary>
	/// <returns>The time string.</returns>
	/// <param name="_timeSpan">_time span.</param>
	/// <param name="_length">_length.</param>
	public static string GetTimeStr(this TimeSpan _timeSpan, int _length, bool _isChinese = true)
	{
		// _length caps how many non-zero units are shown, largest first. Zero units are skipped
		// and do not use up the budget. For example, 1 day 0 hours 5 minutes 9 seconds with length
		// 2 gives "1天5分钟".
		int ct = _length;
		string str_son = string.Empty;

		if (_timeSpan.Days > 0) {
			if (ct >= 1) {
				ct--;
				str_son += _timeSpan.Days + "天";
			} else
				return str_son;
		}

		if (_timeSpan.Hours > 0) {
			if (ct >= 1) {
				ct--;
				str_son += _timeSpan.Hours + "小时";
			} else
				return str_son;
		}

		if (_timeSpan.Minutes > 0) {
			if (ct >= 1) {
				ct--;
				str_son += _timeSpan.Minutes + "分钟";
			} else
				return str_son;
		}

		if (_timeSpan.Seconds > 0) {
			if (ct >= 1) {
				ct--;
				str_son += _timeSpan.Seconds + "秒";
			} else
				return str_son;
		}

		return str_son;
	}

	public static void SetTimeStr(this TimeSpan _timeSpan, ref UILabel _desc, ref UILabel _first, ref UILabel _second)
	{
		// At most two non-zero units are shown. The first goes to _first, the second to _second,
		// and _desc gathers the unit labels spaced to line up with those two columns. For example,
		// 2h 30m gives _first "2", _second "30" and _desc "  小时      分". If every unit is zero, no
		// label is touched.
		int ct = 2;
		int colum = 1;
		string str_son = string.Empty;

		if (_timeSpan.Days > 0) 
		{
			if (ct >= 1) 
			{
				ct--;
				if(colum == 1)
				{
					str_son += "  天";
					_first.SetText(_timeSpan.Days);
					_second.SetText(string.Empty);
				}
				else 
				{
					str_son += "      天";
					_second.SetText(_timeSpan.Days);
				}
				colum++;
				_desc.SetText(str_son);
			} 
			else
				return;
		}
		
		if (_timeSpan.Hours > 0) 
		{
			if (ct >= 1) 
			{
				ct--;
				if(colum == 1)
				{
					str_son += "  小时";
					_first.SetText(_timeSpan.Hours);
					_second.SetText(string.Empty);
				}
				else 
				{
					str_son += "      小时";
					_second.SetText(_timeSpan.Hours);
				}
				colum++;
				_desc.SetText(str_son);
			} 
			else
				return;
		}
		
		if (_timeSpan.Minutes > 0) 
		{
			if (ct >= 1) 
			{
				ct--;
				if(colum == 1)
				{
					str_son += "  分钟";
					_first.SetText(_timeSpan.Minutes);
					_second.SetText(string.Empty);
				}
				else 
				{
					str_son += "      分";
					_second.SetText(_timeSpan.Minutes);
				}
				colum++;
				_desc.SetText(str_son);
			} 
			else
				return;
		}
		
		if (_timeSpan.Seconds > 0) 
		{
			if (ct >= 1) 
			{
				ct--;
				if(colum == 1)
				{
					str_son += "秒   ";
					_first.SetText(_timeSpan.Seconds);
					_second.SetText(string.Empty);
				}
				else 
				{
					str_son += "      秒";
					_second.SetText(_timeSpan.Seconds);
				}
				colum++;
				_desc.SetText(str_son);
			} 
			else
				return;
		}
	}

	/// <summary>
	/// 获得衣服收集星级图标的描述
	/// </summary>
	/// <returns>The suit rate spr.</returns>
	/// <param name="_clothStar">_cloth star.</param>
	public static string GetSuitRateSpr(this string _clothStar)
	{
		return suitRateSprMap[_clothStar];
	}

	/// <summary>
	/// 获得衣服的序数值,从1开始
	/// </summary>
	/// <returns>The suit index.</returns>
	/// <param name="_clothIndexType">_cloth index type.</param>
	public static int GetSuitIndex(this CLOTH_INDEX_TYPE _clothIndexType)
	{
		// Returns the 1-based position of the highest set bit: 1→1, 2→2, 8→4. A value of 0 also
		// returns 1.
		int count = 1;
		int _tmpIndex = (int)_clothIndexType;
		while ((_tmpIndex = (_tmpIndex >> 1)) != 0) count++;
		return count;
	}

	/// <summary>
	/// 获得在IList内的序数值
	/// </summary>
	/// <returns>The index.</returns>
	/// <param name="_lst">_lst.</param>
	/// <param name="_obj">_obj.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static int GetIndex<T>(this IList<T> _lst, T _obj)
	{
		// Returns the first index whose element Equals _obj, or -1 when it is absent.
		if (_lst.Contains(_obj))
		{
			for (int i = 0; i < _lst.Count; i++)
			{
				if (_lst[i].Equals(_obj))
				{
					return i;	
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// 更换贴图
	/// </summary>
	public static void ChangeTex(this GameObject obj, Texture tex)
	{
		// Reading renderer.material gives this object its own material instance, so other
		// renderers that share the material keep their texture.
		obj.renderer.material.mainTexture = tex;
	}

	/// <summary>
	/// 当贴图与当前显示的不同时，将自动卸载已经contain的贴图，同时将导入的换为现在的
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="texName">Texture name.</param>
	public static void UnloadAndChangeTex(this GameObject obj, string texName)
	{
		// With no current texture, just load. With a different name, release the old one by name
		// before loading. With the same name, do nothing, so the manager's load and unload calls
		// stay paired.
		if(obj.renderer.material.mainTexture == null)
		{
			obj.renderer.material.mainTexture = Singleton<OptimizeMeshRenderManager>.Instance.LoadTex(texName);
		}
		else if(!obj.renderer.material.mainTexture.name.Equals(texName))
		{
			Singleton<OptimizeMeshRenderManager>.Instance.UnloadTex((obj.renderer.material.mainTexture.name));
			obj.renderer.material.mainTexture = Singleton<OptimizeMeshRenderManager>.Instance.LoadTex(texName);
		}
	}

	/// <summary>
	/// 货币是否充足
	/// </summary>
	/// <returns><c>true</c>, if currency enough was ised, <c>false</c> otherwise.</returns>
	/// <param name="CurrencyInfoMap">Currency info Map.</param>
	/// <param name="_currencyInfoArr">_currency info arr.</param>
	public static bool IsCurrencyEnough(this IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> CurrencyInfoMap, CurrencyTypeValuePair[] _currencyInfoArr)
	{
		CurrencyTypeValuePair _tmpCurrencyTypeValuePair = null;
		for (int i = 0; i < _currencyInfoArr.Length; i++)
		{
			_tmpCurrencyTypeValuePair = _currencyInfoArr[i];
			// Checking stops at the first short currency, and only that one triggers the popup.
			// The popup is suppressed while MainPanelLogic.m_pIns.buyItem is set.
			if (CurrencyInfoMap[_tmpCurrencyTypeValuePair.CurrencyType].CurrencyValue < _tmpCurrencyTypeValuePair.CurrencyValue)
			{
				if (!MainPanelLogic.m_pIns.buyItem)
				{
					// The shortfall is computed against GameRunningData's map, not
					// CurrencyInfoMap. For example, a price of 50 with 30 held shows 20.
					int _needCount = _tmpCurrencyTypeValuePair.CurrencyValue - GameRunningData.m_pIns
						.CurrencyInfoMap[_tmpCurrencyTypeValuePair.CurrencyType]
							.CurrencyValue;
					PopPackageLogic.m_pIns.ShowNeedMoreCoinCandy(_tmpCurrencyTypeValuePair.CurrencyType, _needCount);
				}
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 货币是否充足
	/// </summary>
	/// <returns><c>true</c>, if currency enough was ised, <c>false</c> otherwise.</returns>
	/// <param name="CurrencyInfoMap">Currency info Map.</param>
	/// <param name="_currencyInfoArr">_currency info arr.</param>
	public static bool IsCurrencyEnough(this IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> CurrencyInfoMap, CurrencyTypeValuePair _currencyInfoArr)
	{
		// This overload passes the full price, not the shortfall, to the popup.
		if (CurrencyInfoMap[_currencyInfoArr.CurrencyType].CurrencyValue < _currencyInfoArr.CurrencyValue)
		{
			if (!MainPanelLogic.m_pIns.buyItem)
			{
				PopPackageLogic.m_pIns.ShowNeedMoreCoinCandy(_currencyInfoArr.CurrencyType, _currencyInfoArr.CurrencyValue);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Determines whether this instance is currency enough for the specified CurrencyInfoMap and _currencyInfoArr.
	/// </summary>
	/// <returns><c>true</c> if this instance is currency enough for DT the specified CurrencyInfoMap _currencyInfoArr; otherwise, <c>false</c>.</returns>
	/// <param name="CurrencyInfoMap">Currency info Map.</param>
	/// <param name="_currencyInfoArr">Currency info array.</param>
	public static bool IsCurrencyEnoughForDT(this IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> CurrencyInfoMap, CurrencyTypeValuePair[] _currencyInfoArr)
	{
		CurrencyTypeValuePair _tmpCurrencyTypeValuePair = null;
		for (int i = 0; i < _currencyInfoArr.Length; i++)
		{
			_tmpCurrencyTypeValuePair = _currencyInfoArr[i];
			// Same check without any popup. Every currency type in the array must be a key of the
			// map, or the indexer throws.
			if (CurrencyInfoMap[_tmpCurrencyTypeValuePair.CurrencyType].CurrencyValue < _tmpCurrencyTypeValuePair.CurrencyValue)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 货币是否充足
	/// </summary>
	/// <returns><c>true</c>, if currency enough no pop was ised, <c>false</c> otherwise.</returns>
	/// <param name="CurrencyInfoMap">Currency info Map.</param>
	/// <param name="_currencyInfoArr">_currency info arr.</param>
	public static bool IsCurrencyEnoughNoPop(this IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> CurrencyInfoMap, CurrencyTypeValuePair[] _currencyInfoArr)
	{
		CurrencyTypeValuePair _tmpCurrencyTypeValuePair = null;
		for (int i = 0; i < _currencyInfoArr.Length; i++)
		{
			_tmpCurrencyTypeValuePair = _currencyInfoArr[i];
			if (CurrencyInfoMap[_tmpCurrencyTypeValuePair.CurrencyType].CurrencyValue < _tmpCurrencyTypeValuePair.CurrencyValue)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 货币是否充足
	/// </summary>
	/// <returns><c>true</c>, if currency enough no pop was ised, <c>false</c> otherwise.</returns>
	/// <param name="CurrencyInfoMap">Currency info Map.</param>
	/// <param name="_currencyInfoArr">_currency info arr.</param>
	public static bool IsCurrencyEnoughNoPop(this IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> CurrencyInfoMap, CurrencyTypeValuePair _currencyInfoArr)
	{
		if (CurrencyInfoMap[_currencyInfoArr.CurrencyType].CurrencyValue < _currencyInfoArr.CurrencyValue)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 使用货币
	/// </summary>
	/// <param name="CurrencyInfoMap">Currency info Map.</param>
	/// <param name="_currencyInfoArr">_currency info arr.</param>
	public static void UseCurrency(this IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> CurrencyInfoMap, CurrencyTypeValuePair[] _currencyInfoArr)
	{
		CurrencyTypeValuePair _tmpCurrencyTypeValuePair = null;
		for (int i = 0; i < _currencyInfoArr.Length; i++)
		{
			_tmpCurrencyTypeValuePair = _currencyInfoArr[i];
			// Each entry is deducted in turn with no balance check here.
			CurrencyInfoMap[_tmpCurrencyTypeValuePair.CurrencyType].UseCurrency(_tmpCurrencyTypeValuePair.CurrencyValue);
		}
	}

	/// <summary>
	/// Uses the currency.
	/// </summary>
	/// <param name="CurrencyInfoMap">Currency info Map.</param>
	/// <param name="_currencyInfoArr">_currency info arr.</param>
	public static void UseCurrency(this IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> CurrencyInfoMap, CurrencyTypeValuePair _currencyInfoArr)
	{
		CurrencyInfoMap[_currencyInfoArr.CurrencyType].UseCurrency(_currencyInfoArr.CurrencyValue);
	}

	private static string keyStr = null;
	public static string KeyStr
	{
		get 
		{ 
			if (string.IsNullOrEmpty(keyStr))
			{
				// Derived from the device identifier and cached, so everything keyed on it is tied
				// to this device.
				keyStr = Base64Encode(SystemInfo.deviceUniqueIdentifier);
			}
			return keyStr;			
		}
	}

	private static byte[] keyChars1 = null;
	public static byte[] KeyChars1
	{
		get
		{
			if (keyChars1 == null)
			{
				// Padding with "12345678" and taking the first 8 characters always gives 8
				// characters. Base64 text is ASCII, so that is the 8 bytes a DES key needs.
				keyChars1 = System.Text.Encoding.UTF8.GetBytes((KeyStr + "12345678").Substring(0, 8));
			}
			return keyChars1;
		}
	}
	
	private static byte[] keyChars2 = null;
	public static byte[] KeyChars2
	{
		get
		{
			if (keyChars2 == null)
			{
				// Takes the last 8 characters of KeyStr, left-padded the same way, for use as the
				// DES IV.
				keyChars2 = System.Text.Encoding.UTF8.GetBytes(("12345678" + KeyStr).Substring(("12345678" + KeyStr).Length - 8, 8));
			}
			return keyChars2;
		}
	}

	private static int keyInt = -1;
	public static int KeyInt
	{
		get
		{
			if (keyInt == -1)
			{
				// The first 4 bytes of the device identifier's MD5 are read as an int and made
				// non-negative. Since the result is never -1, the sentinel is replaced after the
				// first call.
				keyInt = System.Math.Abs(BitConverter.ToInt32(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier)), 0));
			}
			return keyInt;
		}
	}

	/// <summary>
	/// Encrypt the specified _srcInt.
	/// </summary>
	/// <param name="_srcInt">_src int.</param>
	public static int Encrypt(this int _srcInt)
	{
		// XOR with the key, then bitwise NOT. Decrypt undoes this: with KeyInt 5, Encrypt(3) =
		// ~(3^5) = ~6 = -7.
		return ~(_srcInt ^ KeyInt);
	}

	/// <summary>
	/// Decrypt the specified _srcInt.
	/// </summary>
	/// <param name="_srcInt">_src int.</param>
	public static int Decrypt(this int _srcInt)
	{
		// ~ binds tighter than ^, so this is (~x)^KeyInt. For example, Decrypt(-7) = 6^5 = 3.
		return ~_srcInt ^ KeyInt;
	}

	/// <summary>
	/// 对字符串进行 BASE64 编码
	/// </summary>
	/// <param name="val"></param>
	/// <returns></returns>
	public static string Base64Encode(this string _srcStr)
	{
		byte[] barr = Encoding.UTF8.GetBytes(_srcStr);
		return Convert.ToBase64String(barr);
	}

	/// <summary>
	/// 对字符串进行 BASE64 解码
	/// </summary>
	/// <param name="val"></param>
	/// <returns></returns>
	public static string Base64Decode(this string _srcStr)
	{
		byte[] barr = Convert.FromBase64String(_srcStr);
		return Encoding.UTF8.GetString(barr);
	}

	/// <summary>
	/// UrlEncoding
	/// </summary>
	/// <param name="_srcStr"></param>
	/// <returns></returns>
	public static string UrlEncode(this string _srcStr)
	{
        StringBuilder _sb = new StringBuilder();
        byte[] _byStr = System.Text.Encoding.UTF8.GetBytes(_srcStr);
        for (int i = 0; i < _byStr.Length; i++)
        {
            // Every byte is escaped, letters included. Convert.ToString gives lowercase hex
            // without padding, so 'A' (65) becomes %41 and byte 10 becomes %a.
            _sb.Append(@"%" + Convert.ToString(_byStr[i], 16));
        }
        return (_sb.ToString());
	}
	
	#region 加解密

	/// <summary>
	/// 使用DES加密字符串
	/// </summary>
	/// <param name="encryptString">要加密的字符串</param>
	/// <param name="encryptKey">加密密钥</param>
	public static string EncryptDES(this string encryptString, string encryptKey = "")
	{
		try
		{
			byte[] rgbKey = null;

			// Keys shorter than 8 characters fall back to the device-derived key. Longer keys are
			// cut to their first 8 characters.
			if (encryptKey.Length < 8)
			{
				rgbKey = KeyChars1;
			}
			else
			{
				rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
			}

			// The IV is always device-derived, so data encrypted here decrypts only with the same
			// device and key.
			byte[] rgbIV = KeyChars2;

			byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
			DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
			MemoryStream mStream = new MemoryStream();
			CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);

			cStream.Write(inputByteArray, 0, inputByteArray.Length);
			// FlushFinalBlock writes the padded last block. Reading the stream before this call
			// would drop it.
			cStream.FlushFinalBlock();

			return Convert.ToBase64String(mStream.ToArray());
		}
		catch
		{
			// Any exception returns the input unchanged, so the result may be plaintext rather
			// than ciphertext.
			return encryptString;
		}
	}

	/// <summary>
	/// 使用DES解密字符串
	/// </summary>
	/// <param name="decryptString">要解密的字符串</param>
	/// <param name="decryptKey">解密密钥，此值需要和加密字符串密钥相同</param>
	public static string DecryptDES(this string decryptString, string decryptKey = "")
	{
		try
		{
			byte[] rgbKey = null;

			// The key choice must mirror EncryptDES exactly, or the decrypted bytes will not
			// match.
			if (decryptKey.Length < 8)
			{
				rgbKey = KeyChars1;
			}
			else
			{
				rgbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
			}

			byte[] rgbIV = KeyChars2;

			// The input must be the Base64 text produced by EncryptDES. Bad Base64 or a wrong key
			// usually throws, which returns the input unchanged.
			byte[] inputByteArray = Convert.FromBase64String(decryptString);
			DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
			MemoryStream mStream = new MemoryStream();
			CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);

			cStream.Write(inputByteArray, 0, inputByteArray.Length);
			cStream.FlushFinalBlock();
			return Encoding.UTF8.GetString(mStream.ToArray());
		}
		catch
		{
			return decryptString;
		}
	}
	#endregion

	/// <summary>
	/// 获得该枚举类型所有已赋值的枚举的数量
	/// </summary>
	/// <param name="_type">_type.</param>
	public static int GetStarCount(this STAR_TYPE _type)
	{
		int count = 0;
		// Counts the STAR_TYPE names whose bits are all set in _type. A member with value 0 always
		// counts, since x & 0 == 0.
		string[] str = Enum.GetNames(typeof(STAR_TYPE));
		for (int i = str.Length - 1; i >= 0; i--)
		{
			STAR_TYPE _starType = str[i].Convert2EnumType<STAR_TYPE>();
			count += (_type & _starType) == _starType ? 1 : 0;
		}
		return count;
	}

	/// <summary>
	/// 设置动态图片方法，同一个图集所占的显存相同，故无须在卸载前检查
	/// </summary>
	/// <param name="_sprite">Sprite.</param>
	/// <param name="_atlas">Atlas.</param>
	/// <param name="_spriteName">Sprite name.</param>
	/// <param name="_maxHeight">Max height.</param>
	/// <param name="_maxWidth">Max width.</param>
	public static void SetSpriteDynamicMax(this UISprite _sprite, ATLAS_TYPE _atlas, string _spriteName, int _maxWidth, int _maxHeight)
	{
		SetSpriteDynamic(_sprite, _atlas, _spriteName);
		
		// A negative _maxWidth keeps the pixel-perfect size. With the aspect ratio locked,
		// shrinking the width also shrinks the height. For example, 200x100 in a 100x40 box
		// becomes 100x50 and then 80x40.
		if (_maxWidth < 0)
		{
			return;
		}
		
		//同时修改长宽值，使用比例大的
		if (_sprite.width > _maxWidth)
		{
			_sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			_sprite.width = _maxWidth;
		}

		if (_sprite.height > _maxHeight)
		{
			_sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			_sprite.height = _maxHeight;
		}
	}

	/// <summary>
	/// Sets the sprite dynamic max.
	/// </summary>
	/// <param name="_sprite">_sprite.</param>
	/// <param name="_atlas">_atlas.</param>
	/// <param name="_spriteName">_sprite name.</param>
	/// <param name="_maxWidth">_max width.</param>
	public static void SetSpriteDynamicMax(this UISprite _sprite, ATLAS_TYPE _atlas, string _spriteName, int _maxWidth)
	{
		// One value is used as both limits, giving a square box.
		SetSpriteDynamicMax(_sprite, _atlas, _spriteName, _maxWidth, _maxWidth);
	}

	/// <summary>
	/// 设置动态图片方法，同一个图集所占的显存相同，故无须在卸载前检查
	/// </summary>
	/// <param name="_sprite">Sprite.</param>
	/// <param name="_atlas">Atlas.</param>
	/// <param name="_spriteName">Sprite name.</param>
	/// <param name="_minWidth">Min width.</param>
	/// <param name="_minHeight">Min height.</param>
	public static void SetSpriteDynamicMin(this UISprite _sprite, ATLAS_TYPE _atlas, string _spriteName, int _minWidth, int _minHeight)
	{
		SetSpriteDynamic(_sprite, _atlas, _spriteName);
		
		// A negative _minWidth keeps the pixel-perfect size. Both values act as upper bounds, with
		// the height clamped before the width.
		if (_minWidth < 0)
		{
			return;
		}
		
		//同时修改长宽值，使用比例大的
		if (_sprite.height > _minHeight)
		{
			_sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			_sprite.height = _minHeight;
		}

		if (_sprite.width > _minWidth)
		{
			_sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			_sprite.width = _minWidth;
		}
	}

	/// <summary>
	/// Sets the sprite dynamic min.
	/// </summary>
	/// <param name="_sprite">_sprite.</param>
	/// <param name="_atlas">_atlas.</param>
	/// <param name="_spriteName">_sprite name.</param>
	/// <param name="_minWidth">_min width.</param>
	public static void SetSpriteDynamicMin(this UISprite _sprite, ATLAS_TYPE _atlas, string _spriteName, int _minWidth)
	{
		SetSpriteDynamicMin(_sprite, _atlas, _spriteName, _minWidth, _minWidth);
	}

	/// <summary>
	/// 设置动态图片方法，同一个图集所占的显存相同，故无须在卸载前检查
	/// </summary>
	/// <param name="_sprite">Sprite.</param>
	/// <param name="_atlas">Atlas.</param>
	/// <param name="_spriteName">Sprite name.</param>
	public static void SetSpriteDynamic(this UISprite _sprite, ATLAS_TYPE _atlas, string _spriteName)
	{
		if (_atlas != ATLAS_TYPE.NONE)
		{
			_sprite.SetAtlas(_atlas);
		}
		
		_sprite.spriteName = _spriteName;
		// Free must be set before MakePixelPerfect so the new sprite takes its native size rather
		// than the previous ratio.
		_sprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		_sprite.MakePixelPerfect();
	}
	
	/// <summary>
	/// 设置UISprite的Atlas，将会卸载当前的Atlas
	/// </summary>
	/// <param name="_sprite">_sprite.</param>
	/// <param name="_atlasType">_atlas type.</param>
	public static void SetAtlas(this UISprite _sprite, ATLAS_TYPE _atlasType)
	{
		if (_sprite.atlas != null)
		{
			// The current atlas is released by name before loading, even when the same atlas type
			// is set again.
			Singleton<UIAtlasManager>.Instance.UnloadAtlas(_sprite.atlas.name);
		}
		_sprite.atlas = Singleton<UIAtlasManager>.Instance.LoadAtlas(EnumTool.GetDesc(_atlasType));
	}

	/// <summary>
	/// 设置UILabel，如果上面有本地化标签的话，不可使用，否则会被刷新
	/// </summary>
	/// <param name="label">Label.</param>	
	/// <param name="_value">Value.</param>
	public static void SetText(this UILabel label, object _value)
	{
		// A null label is ignored. _value must be non-null.
		if (label != null)
		{
			label.text = _value.ToString();
		}
		else
		{
		}
	}

	/// <summary>
	/// Adds the text.
	/// </summary>
	/// <param name="label">Label.</param>
	/// <param name="_value">_value.</param>
	public static void AddText(this UILabel label, object _value)
	{
		if (label != null)
		{
			label.text += _value.ToString();
		}
		else
		{
		}
	}

	/// <summary>
	/// 设置UILocalize的key，仅在物体激活时生效
	/// </summary>
	/// <param name="local">Localize.</param>	
	/// <param name="_value">Value.</param>
	public static void SetText(this UILocalize local, object _value)
	{
		// On an inactive object the key is not changed at all, so the call has no later effect.
		if (local.gameObject.activeSelf)
		{
			local.key = _value.ToString();
		}
	}

	/// <summary>
	/// base64加密
	/// </summary>
	/// <param name="val"></param>
	/// <returns></returns>
	public static string Base64Encry(this string srcTxt)
	{
		byte[] barr = Encoding.UTF8.GetBytes(srcTxt); //字符串转成字节码
		return Convert.ToBase64String(barr);  //base64编码方法
	}

	/// <summary>
	/// base64解密
	/// </summary>
	/// <param name="val"></param>
	/// <returns></returns>
	public static string Base64Decry(this string srcTxt)
	{
		byte[] barr = Convert.FromBase64String(srcTxt);  //base64编码解码方法
		return Encoding.UTF8.GetString(barr);//字节码转成字符串
	}


	/// <summary>
	/// 加密的与本机有关的IntKey
	/// </summary>
	/// <value>The int key.</value>
	public static int IntKey
	{
		get
		{
			if (intKey == -1)
			{
				// Same derivation as KeyInt, so IntEncry and IntDecry produce the same values as
				// Encrypt and Decrypt.
				intKey = System.Math.Abs(BitConverter.ToInt32(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier)), 0));
			}
			return intKey;
		}
	}

	private static int intKey = -1;

	/// <summary>
	/// 加密Int
	/// </summary>
	public static int IntEncry(this int srcInt)
	{
		return ~(srcInt ^ IntKey);
	}

	/// <summary>
	/// 解密Int
	/// </summary>
	public static int IntDecry(this int srcInt)
	{
		return ~srcInt ^ IntKey;
	}

	/// <summary>
	/// Hides the whole gameobject.
	/// </summary>
	/// <param name="trans">Trans.</param>
	public static void HideWholeGameobject(this Transform trans)
	{
		Transform _backTrans = trans;
		while (_backTrans.parent != null)
		{
			if (_backTrans.gameObject.name.EndsWith("(Clone)")) break;
			_backTrans = _backTrans.parent;
		}
		_backTrans.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the whole gameobject.
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void HideWholeGameobject(this GameObject obj)
	{
		obj.transform.HideWholeGameobject();
	}

	/// <summary>
	/// 获得该转盘券的价格，Au券价格为20钻石，Ag券价格为10钻石，其他券价格为5钻石
	/// </summary>
	/// <returns>The ticket price.</returns>
	/// <param name="_ticketType">_ticket type.</param>
	public static CurrencyTypeValuePair GetTicketPrice(this TICKET_TYPE _ticketType)
	{
		if (_ticketType == TICKET_TYPE.Au)
		{
			return new CurrencyTypeValuePair(CURRENCY_TYPE.GEM, 20);
		}
		else if (_ticketType == TICKET_TYPE.Ag)
		{
			return new CurrencyTypeValuePair(CURRENCY_TYPE.GEM, 10);
		}
		else
		{
			return new CurrencyTypeValuePair(CURRENCY_TYPE.GEM, 5);
		}
	}

	#region 泛型代码编写

	/// <summary>
	/// 获得对应的key的值
	/// </summary>
	/// <returns>The result by key.</returns>
	/// <param name="dic">Dic.</param>
	/// <param name="_key">_key.</param>
	/// <typeparam name="V">The 1st type parameter.</typeparam>
	public static T GetResultByKey<T>(this IDictionary<int, T> dic, int _key)
	{
		// Returns the value of the first entry, in enumeration order, whose key is greater than
		// _key. Otherwise it returns the last entry's value, or default(T) when empty. For
		// example, with keys 10, 20, 30: 15 gives 20's value, and 30 gives 30's value.
		KeyValuePair<int, T> _tmpKeyValuePair = new KeyValuePair<int, T>();
		foreach (KeyValuePair<int, T> _tmpKey in dic)
		{
			_tmpKeyValuePair = _tmpKey;
			if (_key < _tmpKey.Key)
			{
				return _tmpKey.Value;
			}
		}
		return _tmpKeyValuePair.Value;
	}

	/// <summary>
	/// 随机获得字典内的Key值,随机是平均的，不要求分阶段概率随机使用
	/// </summary>
	/// <returns>The key.</returns>
	/// <param name="Dic">Dic.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	/// <typeparam name="V">The 2nd type parameter.</typeparam>
	public static T RandKey<T, V>(this IDictionary<T, V> Dic)
	{
		IList<T> keyLst = new List<T>(Dic.Keys);
		// The int Range excludes its max, so every key has the same chance.
		return keyLst[UnityEngine.Random.Range(0, keyLst.Count)];
	}

	#region Json泛型

	/// <summary>
	/// Contains the specified _jsondata and _key.
	/// </summary>
	/// <param name="_jsondata">_jsondata.</param>
	/// <param name="_key">_key.</param>
	public static bool ContainsKey(this JsonData _jsondata, object _key)
	{
		IDictionary _dicData = (_jsondata as IDictionary);
		return _dicData.Contains(_key);
	}

	#endregion

	/// <summary>
	/// 判断某一个值是否在枚举类型内定义了
	/// </summary>
	/// <returns><c>true</c> if this instance is enum type the specified _src; otherwise, <c>false</c>.</returns>
	/// <param name="_src">_src.</param>
	public static bool IsEnumType<T>(this int _src) where T : struct
	{
		// A flag combination that is not declared returns false. The enum must have an int
		// underlying type, or IsDefined throws.
		return Enum.IsDefined(typeof(T), _src);
	}

	/// <summary>
	/// 获得对应Key的值，如果不包含Key，则返回默认值
	/// </summary>
	/// <returns>The value by key.</returns>
	/// <param name="dic">Dic.</param>
	/// <param name="_key">_key.</param>
	/// <param name="_defaultValue">_default value.</param>
	public static T GetValueByKey<S, T>(this IDictionary<S, T> dic, S _key, T _defaultValue = default(T))
	{
		if (dic.ContainsKey(_key))
		{
			return dic[_key];
		}
		else
		{
			return _defaultValue;
		}
	}

	/// <summary>
	/// 获得XML节点属性，如果不存在，则返回默认值
	/// </summary>
	/// <returns>The attribute value.</returns>
	/// <param name="xe">Xe.</param>
	/// <param name="_key">_key.</param>
	/// <param name="_defaultValue">_default value.</param>
	public static string GetAttributeValue(this XmlElement xe, string _key, string _defaultValue = "")
	{
		if (xe.HasAttribute(_key))
		{
			return xe.GetAttribute(_key);
		}
		else
		{
			return _defaultValue;
		}
	}

	/// <summary>
	/// 将字符串变为CurrencyType和CurrencyValue
	/// </summary>
	/// <returns>The need key and value.</returns>
	/// <param name="unlockNeedValueStr">Unlock need value string.</param>
	public static CurrencyTypeValuePair[] Conver2CurrencyTypeValuePairArr(this string unlockNeedValueStr)
	{
		List<CurrencyTypeValuePair> _listTmp = new List<CurrencyTypeValuePair>();
		// The input is split on ';'. Empty parts, and parts without exactly one ':', are skipped.
		// For example, "a:1;;b" passes only "a:1" to the constructor.
		string[] _needStrArr = unlockNeedValueStr.Split(new char[] { ';' });
		for (int i = 0; i < _needStrArr.Length; i++)
		{
			if (_needStrArr[i].Equals(string.Empty) || _needStrArr[i].Split(new char[] { ':' }).Length != 2)
			{
				continue;
			}

			_listTmp.Add(new CurrencyTypeValuePair(_needStrArr[i]));
		}
		return _listTmp.ToArray();
	}

	/// <summary>
	/// Gets the kvp lst.
	/// </summary>
	/// <returns>The values lst.</returns>
	/// <param name="dic">Dic.</param>
	/// <typeparam name="S">The 1st type parameter.</typeparam>
	/// <typeparam name="T">The 2nd type parameter.</typeparam>
	public static List<T> GetValuesLst<S, T>(this IDictionary<S, T> dic)
	{
		List<T> _lstTemp = new List<T>();
		foreach (T kvp in dic.Values)
		{
			_lstTemp.Add(kvp);
		}
		return _lstTemp;
	}

	/// <summary>
	/// Gets the keys lst.
	/// </summary>
	/// <returns>The keys lst.</returns>
	/// <param name="dic">Dic.</param>
	/// <typeparam name="S">The 1st type parameter.</typeparam>
	/// <typeparam name="T">The 2nd type parameter.</typeparam>
	public static List<S> GetKeysLst<S, T>(this IDictionary<S, T> dic)
	{
		List<S> _lstTemp = new List<S>();
		foreach (S kvp in dic.Keys)
		{
			_lstTemp.Add(kvp);
		}
		return _lstTemp;
	}

	/// <summary>
	/// 转化为枚举的字符串,如果该枚举类型不包含该定义会抛出错误
	/// </summary>
	/// <returns>The enum type.</returns>
	/// <param name="enumStr">Enum string.</param>
	public static T Convert2EnumType<T>(this string enumStr) where T : struct
	{
		// Matching is case-sensitive, and numeric strings are also accepted.
		return (T)Enum.Parse(typeof(T), enumStr);
	}

	/// <summary>
	/// 判断是否是枚举的类型，没有该类型返回false,有该类型返回true
	/// </summary>
	/// <returns><c>true</c>, if enum type was ised, <c>false</c> otherwise.</returns>
	/// <param name="enumStr">Enum string.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static bool IsEnumType<T>(this string enumStr) where T : struct
	{
		// This uses the array Contains extension below, so the match is exact and case-sensitive.
		return Enum.GetNames(typeof(T)).Contains(enumStr);
	}

	/// <summary>
	/// 判断是否包含某一个元素
	/// </summary>
	/// <returns><c>true</c>, if contain the specified _item, <c>false</c> otherwise.</returns>
	/// <param name="Arr">Arr.</param>
	/// <param name="_item">_item.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static bool Contains<T>(this T[] Arr, T _item)
	{
		for (int i = 0; i < Arr.Length; i++)
		{
			if (Arr[i].Equals(_item))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Gets the type of the key by value.
	/// </summary>
	/// <returns>The key by value.</returns>
	/// <param name="dic">Dic.</param>
	/// <param name="_value">_value.</param>
	/// <typeparam name="S">The 1st type parameter.</typeparam>
	/// <typeparam name="T">The 2nd type parameter.</typeparam>
	public static S GetKeyByValue<S, T>(this IDictionary<S, T> dic, T _value) where T : struct
	{
		// Returns the first match in enumeration order. When no value matches, it returns
		// default(S), which cannot be told apart from a real default key.
		foreach (KeyValuePair<S, T> kvp in dic)
		{
			if (kvp.Value.Equals((T)_value))
			{
				return kvp.Key;
			}
		}
		return default(S);
	}

	#endregion

	public static void SetValue(this NGUISlider slider, float _value = 0)
	{
		slider.value = _value;
	}

	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="progressBar">Progress bar.</param>
	/// <param name="_value">_value.</param>
	public static void SetValue(this NGUIProgressBar progressBar, float _value = 0)
	{
		progressBar.value = _value;
	}

	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="uiSprite">Progress bar.</param>
	/// <param name="_value">_value.</param>
	public static void SetValue(this UISprite uiSprite, float _value = 0) 
	{
		uiSprite.fillAmount = _value;
	}

	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="toggle">Progress bar.</param>
	/// <param name="_value">_value.</param>
	public static void SetValue(this UIToggle toggle, bool _value) 
	{
		toggle.value = _value;
	}

	/// <summary>
	/// 获得该DayOfWeek对应的描述
	/// </summary>
	/// <returns>The week desc.</returns>
	/// <param name="_dayOfWeek">_day of week.</param>
	public static string GetWeekDayDesc(this DayOfWeek _dayOfWeek)
	{
		// The map is built on first call. Because it is public, it can be replaced from outside.
		if (DescMap == null)
		{
			DescMap = new Dictionary<DayOfWeek, string>(){{DayOfWeek.Monday, "周一"},
				{DayOfWeek.Tuesday, "周二"},
				{DayOfWeek.Wednesday, "周三"},
				{DayOfWeek.Thursday, "周四"},
				{DayOfWeek.Friday, "周五"},
				{DayOfWeek.Saturday, "周六"},
				{DayOfWeek.Sunday, "周日"}};
		}

		return DescMap[_dayOfWeek];
	}

	/// <summary>
	/// Gets the type of the week day.
	/// </summary>
	/// <value>The type of the week day.</value>
	public static IDictionary<DayOfWeek, string> DescMap;

	/// <summary>
	/// Gets the day period.
	/// </summary>
	/// <value>The type of the day time.</value>
	public static string GetDayPeriod(this int _minutes) 
	{
		// Turns minutes into zero-padded HH:MM with no wrap at 24 hours: 545 → "09:05", 1500 →
		// "25:00".
		int hour = (_minutes / 60);
		int min = (_minutes % 60);
		string str = string.Empty;
		if (hour < 10) {
			str += "0" + hour + ":";
		} else {
			str += hour + ":";
		}
		if (min < 10) {
			str += "0" + min;
		} else {
			str += min;
		}

		return str;
	}

	/// <summary>
	/// 根据当前道路类型和下一个道路的类型转义出一个转移值,This是当前道路的类型
	/// </summary>
	/// <returns>The trans type.</returns>
	/// <param name="_curSType">_cur s type.</param>
	/// <param name="_nextType">_next type.</param>
	public static RoadShapeType GetTransType(this RoadShapeType _curSType, RoadShapeType _nextType)
	{
		// Combines the current and next shapes as current*10+next: shapes 2 then 3 give 23. The
		// next value must be 0-9, and the sum must be a declared RoadShapeType.
		return (RoadShapeType)((int)_curSType * 10 + (int)_nextType);
	}

	/// <summary>
	/// Sets the v.
	/// </summary>
	/// <returns>The v.</returns>
	/// <param name="vec">Vec.</param>
	/// <param name="_x">_x.</param>
	public static Vector3 SetX(this Vector3 vec, float _x)
	{
		// Vector3 is a struct, so only the returned copy changes. Callers must assign it, as in
		// pos = pos.SetX(1).
		vec.x = _x;
		return vec;
	}

	/// <summary>
	/// Sets the y.
	/// </summary>
	/// <returns>The y.</returns>
	/// <param name="vec">Vec.</param>
	/// <param name="_y">_y.</param>
	public static Vector3 SetY(this Vector3 vec, float _y)
	{
		vec.y = _y;
		return vec;
	}

	/// <summary>
	/// Sets the z.
	/// </summary>
	/// <returns>The z.</returns>
	/// <param name="vec">Vec.</param>
	/// <param name="_z">_z.</param>
	public static Vector3 SetZ(this Vector3 vec, float _z)
	{
		vec.z = _z;
		return vec;
	}
}
