/*
 * Holds a fixed-length set of flags and persists it as the '*'-joined indices of the true entries
 * under one key.
 */
using System.Text;

namespace SaveDataType
{
    public class boolArray
    {
        private bool[] _data;
        private string _key = string.Empty;
        private string trueList = string.Empty;

        public boolArray(string key, int length)
        {
            _key = key;
            _data = new bool[length];
        }

        public bool this[int idx]
        {
            get { return _data[idx]; }
            set
            {
                if (_data[idx] != value)
                {
                    _data[idx] = value;
                    save(idx);
                }
            }
        }

        /// <summary>
        /// Setting a flag to true appends its index to the cached trueList, so "0*2" plus index 4
        /// becomes "0*2*4". Setting a flag to false rebuilds the list from every true entry.
        /// </summary>
        private void save(int idx)
        {
            StringBuilder sb = new StringBuilder();
            if (_data[idx])
            {
                if (trueList != string.Empty)
                {
                    sb.Append(trueList);
                    sb.Append("*");
                }
                sb.Append(idx);
            }
            else
            {
                for (int i = 0; i < _data.Length; i++)
                {
                    if (!_data[i])
                        continue;
                    if (sb.Length > 0)
                        sb.Append("*");
                    sb.Append(i);
                }
            }
            // Updates the cache at the same time, so the next append starts from what was just
            // saved.
            string toSave = trueList = sb.ToString();
            MD5Prefs.mSetString(_key, toSave);
        }

        /// <summary>
        /// Clears first so that only the saved indices end up true, and caches the stored text for
        /// later appends.
        /// </summary>
        public void load()
        {
            clear();
            if (MD5Prefs.mHasKey(_key))
            {
                string saved = trueList = MD5Prefs.mGetString(_key);
                if (saved != string.Empty)
                {
                    string[] idxs = saved.Split('*');
                    for (int i = 0; i < idxs.Length; i++)
                        _data[int.Parse(idxs[i])] = true;
                }
            }
        }

        /// <summary>
        /// Resets memory and the cache only; delete also removes the stored key.
        /// </summary>
        public void clear()
        {
            for (int i = 0; i < _data.Length; i++)
            {
                _data[i] = false;
            }
            trueList = string.Empty;
        }

        public void delete()
        {
            clear();
            MD5Prefs.mDeleteKey(_key);
        }
    }
}
