/*
 * Persists game state through PlayerPrefs, storing each value under the MD5 hex digest of its key
 * after passing it through AES256Cipher. boolMatrix and stringSingleList each keep an in-memory
 * copy and rewrite one "*"-separated string under their key whenever their contents change.
 * MD5Prefs does the hashing and encryption for both collections and also stores plain int, float
 * and string values. Both collections start empty, so call load() before relying on stored data.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.Security.Cryptography;
using System.Text;

namespace SaveDataType
{
	/// <summary>
	/// Grid of flags stored as a list of its set cells only, e.g. cells (0,2) and (3,1) are stored
	/// as "0_2*3_1".
	/// </summary>
	public class boolMatrix
	{
		private bool[,] _data;
		private string _key = string.Empty;

		/// <summary>
		/// Mirror of the stored string, kept in step so save() can add or remove one entry without
		/// rebuilding it from _data.
		/// </summary>
		private string trueList = string.Empty;

		public boolMatrix(string key, int row, int col)
		{
			_key = key;

			_data = new bool[row, col];
		}

		public bool this[int row, int col]
		{
			get { return _data[row, col]; }
			// Writes only on a real change, so setting a cell true twice cannot append the same
			// entry twice.
			set
			{
				if (_data[row, col] != value)
				{
					_data[row, col] = value;
					save(row, col);
				}
			}
		}

		private void save(int row, int col)
		{
			// A cleared cell takes its entry out of the cached list instead of adding it.
			if (!_data[row, col])
			{
				string entry = row + "_" + col;
				trueList = string.Join("*", Array.FindAll(trueList.Split('*'), item => item != entry));
				MD5Prefs.mSetString(_key, trueList);
				return;
			}
			// Set cell: appends "row_col", adding "*" only when the list is non-empty, e.g. ""
			// becomes "1_4" and "1_4" becomes "1_4*2_0".
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			if (trueList != string.Empty)
			{
				strBuilder.Append(trueList);
				strBuilder.Append("*");
			}
			strBuilder.Append(row);
			strBuilder.Append("_");
			strBuilder.Append(col);

			string totalData = trueList = strBuilder.ToString();

			MD5Prefs.mSetString(_key, totalData);
		}

		/// <summary>
		/// Resets the grid, then sets each stored cell; a stored index beyond the constructed size
		/// throws.
		/// </summary>
		public void load()
		{
			clear();

			if (MD5Prefs.mHasKey(_key))
			{
				string strData = trueList = MD5Prefs.mGetString(_key);

				if (strData != string.Empty)
				{
					string[] strDatas = strData.Split('*');
					foreach (string strNum in strDatas)
					{
						string[] nums = strNum.Split('_');
						_data[int.Parse(nums[0]), int.Parse(nums[1])] = true;
					}
				}
			}
		}

		/// <summary>
		/// Resets memory only; the stored value stays until the next save or delete().
		/// </summary>
		public void clear()
		{
			for (int i = 0; i < _data.GetLength(0); i++)
			{
				for (int j = 0; j < _data.GetLength(1); j++)
				{
					_data[i, j] = false;
				}
			}

			trueList = string.Empty;
		}

		public void delete()
		{
			clear();

			MD5Prefs.mDeleteKey(_key);
		}

		public int getLength(int demension)
		{
			return _data.GetLength(demension);
		}
	}

	/// <summary>
	/// Ordered set of strings: addItem ignores duplicates, RemoveItem ignores absent items, and
	/// only real changes are saved.
	/// </summary>
	public class stringSingleList
	{
		private List<string> _data;
		private string _key = string.Empty;

		public stringSingleList(string key)
		{
			_key = key;
			_data = new List<string>();
		}

		public void addItem(string item)
		{
			if (!ContainsItem(item))
			{
				_data.Add(item);
				saveList();
			}
		}

		public void RemoveItem(string item)
		{
			if (ContainsItem(item))
			{
				_data.Remove(item);
				saveList();
			}
		}

		public bool ContainsItem(string item)
		{
			return _data.Contains(item);
		}

		public void delete()
		{
			_data.Clear();
			MD5Prefs.mDeleteKey(_key);
		}

		public void load()
		{
			_data.Clear();
			if (MD5Prefs.mHasKey(_key))
			{
				string strData = MD5Prefs.mGetString(_key);

				if (strData != string.Empty)
				{
					string[] strDatas = strData.Split('*');
					for (int i = 0; i < strDatas.Length; i++)
					{
						_data.Add(strDatas[i]);
					}
				}
			}
		}

		/// <summary>
		/// Rewrites the full list, e.g. ["a","b"] as "a*b"; an empty list is stored as an empty
		/// string, which load() reads back as no items.
		/// </summary>
		private void saveList()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			string strResult = string.Empty;

			for (int i = 0; i < _data.Count; i++)
			{
				strBuilder.Append(_data[i]);
				if (i < _data.Count - 1)
				{
					strBuilder.Append("*");
				}
			}

			strResult = strBuilder.ToString();

			Debug.Log("show list (" + _key + ") : " + strResult);
			MD5Prefs.mSetString(_key, strResult);
		}
	}

	public class MD5Prefs : MonoBehaviour
	{
		/// <summary>
		/// The ASCII bytes of the key go through MD5, and each of the 16 result bytes becomes two
		/// uppercase hex digits, giving a 32-character PlayerPrefs key.
		/// </summary>
		private static string MD5HashFunc(string str)
		{
			StringBuilder buf = new StringBuilder();
			byte[] data = Encoding.ASCII.GetBytes(str);
			byte[] output = new MD5CryptoServiceProvider().ComputeHash(data);
			foreach (byte binData in output)
			{
				buf.Append(binData.ToString("X2"));
			}

			return buf.ToString();
		}

		public static void mSetString(string key, string value)
		{
			string hash = MD5HashFunc(key);
			string encrypted = AES256Cipher.AES_encrypt(value);
			PlayerPrefs.SetString(hash, encrypted);
		}

		public static string mGetString(string key)
		{
			string hash = MD5HashFunc(key);
			string encrytedValue = PlayerPrefs.GetString(hash);
			string encoded = AES256Cipher.AES_decrypt(encrytedValue);

			return encoded;
		}

		public static void mSetInt(string key, int value)
		{
			string hash = MD5HashFunc(key);
			string encrypted = AES256Cipher.AES_encrypt(value.ToString());
			PlayerPrefs.SetString(hash, encrypted);
		}

		public static int mGetInt(string key)
		{
			string hash = MD5HashFunc(key);
			string encrytedValue = PlayerPrefs.GetString(hash);
			// int.Parse throws if the decrypted text is not an integer.
			int value = int.Parse(AES256Cipher.AES_decrypt(encrytedValue));

			return value;
		}

		public static void mSetFloat(string key, float value)
		{
			string hash = MD5HashFunc(key);
			string encrypted = AES256Cipher.AES_encrypt(value.ToString());
			PlayerPrefs.SetString(hash, encrypted);
		}

		public static float mGetFloat(string key)
		{
			string hash = MD5HashFunc(key);
			string encrytedValue = PlayerPrefs.GetString(hash);
			float value = float.Parse(AES256Cipher.AES_decrypt(encrytedValue));

			return value;
		}

		public static bool mHasKey(string key)
		{
			string hash = MD5HashFunc(key);
			bool hasKey = PlayerPrefs.HasKey(hash);

			return hasKey;
		}

		public static void mDeleteKey(string key)
		{
			string hash = MD5HashFunc(key);
			PlayerPrefs.DeleteKey(hash);
		}
	}
}
