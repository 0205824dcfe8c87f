/*
 * Static helpers for NGUI tweens, hierarchy lookups, component copying, colour parsing and time
 * conversion. Each tween helper gets or adds a tween component on the target, overwrites its
 * settings and restarts it. FindGameObject starts with a global search and hands the remaining
 * names to FindChildObject, which descends one level per name, while FindParentObject climbs
 * ancestors; the component variants build on FindComponent, which adds the component when it is
 * missing. The time helpers convert between 'HH:MM:SS.mmm' strings, seconds as float and TimeSpan
 * values.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;

namespace M_Defines
{
    public static class M_Function
    {
        /// <summary>
        /// Reuses a TweenPosition already on go or adds one, so repeated calls retarget the same
        /// component; all settings are written before enabling, and ResetToBeginning rewinds it so
        /// a reused tween starts over from 'from' instead of continuing.
        /// </summary>
        public static void DefaultTweenPosition(GameObject go, Vector3 from, Vector3 to, float duration = 1.0f, float delay = 0.0f, UITweener.Style style = UITweener.Style.Once)
        {
            TweenPosition _Tween_ = go.GetComponent<TweenPosition>();
            if (_Tween_ == null)
            {
                _Tween_ = go.AddComponent<TweenPosition>();
            }
            _Tween_.from = from;
            _Tween_.to = to;
            _Tween_.duration = duration;
            _Tween_.style = style;
            _Tween_.delay = delay;
            _Tween_.enabled = true;
            _Tween_.ResetToBeginning();
        }

        /// <summary>
        /// Same get-or-add, configure, enable and rewind sequence as DefaultTweenPosition, applied
        /// to a TweenRotation.
        /// </summary>
        public static void DefaultTweenRotation(GameObject go, Vector3 from, Vector3 to, float duration = 1.0f, float delay = 0.0f, UITweener.Style style = UITweener.Style.Once)
        {
            TweenRotation _Tween_ = go.GetComponent<TweenRotation>();
            if (_Tween_ == null)
            {
                _Tween_ = go.AddComponent<TweenRotation>();
            }
            _Tween_.from = from;
            _Tween_.to = to;
            _Tween_.duration = duration;
            _Tween_.style = style;
            _Tween_.delay = delay;
            _Tween_.enabled = true;
            _Tween_.ResetToBeginning();
        }

        /// <summary>
        /// Same sequence for TweenAlpha; by default it fades from 0 to 1 over one second.
        /// </summary>
        public static void DefaultTweenAlpha(GameObject go, float from = 0.0f, float to = 1.0f, float duration = 1.0f, float delay = 0.0f, UITweener.Style style = UITweener.Style.Once)
        {
            TweenAlpha _Tween_ = go.GetComponent<TweenAlpha>();
            if (_Tween_ == null)
            {
                _Tween_ = go.AddComponent<TweenAlpha>();
            }
            _Tween_.from = from;
            _Tween_.to = to;
            _Tween_.duration = duration;
            _Tween_.style = style;
            _Tween_.delay = delay;
            _Tween_.enabled = true;
            _Tween_.ResetToBeginning();
        }

        /// <summary>
        /// Same sequence for TweenColor; from and to carry alpha too.
        /// </summary>
        public static void DefaultTweenColor(GameObject go, Color from, Color to, float duration = 1.0f, float delay = 0.0f, UITweener.Style style = UITweener.Style.Once)
        {
            TweenColor _Tween_ = go.GetComponent<TweenColor>();
            if (_Tween_ == null)
            {
                _Tween_ = go.AddComponent<TweenColor>();
            }
            _Tween_.from = from;
            _Tween_.to = to;
            _Tween_.duration = duration;
            _Tween_.style = style;
            _Tween_.delay = delay;
            _Tween_.enabled = true;
            _Tween_.ResetToBeginning();
        }

        public static void DefaultTweenScale(GameObject go, Vector3 from, Vector3 to, float duration = 1.0f, float delay = 0.0f, UITweener.Style style = UITweener.Style.Once)
        {
            TweenScale _Tween_ = go.GetComponent<TweenScale>();
            if (_Tween_ == null)
            {
                _Tween_ = go.AddComponent<TweenScale>();
            }
            _Tween_.from = from;
            _Tween_.to = to;
            _Tween_.duration = duration;
            _Tween_.style = style;
            _Tween_.delay = delay;
            _Tween_.enabled = true;
            _Tween_.ResetToBeginning();
        }

        /// <summary>
        /// Same sequence for TweenWidth, with integer widths defaulting to 0 and 1.
        /// </summary>
        public static void DefaultTweenWitdh(GameObject go, int from = 0, int to = 1, float duration = 1.0f, float delay = 0.0f, UITweener.Style style = UITweener.Style.Once)
        {
            TweenWidth _Tween_ = go.GetComponent<TweenWidth>();
            if (_Tween_ == null)
            {
                _Tween_ = go.AddComponent<TweenWidth>();
            }
            _Tween_.from = from;
            _Tween_.to = to;
            _Tween_.duration = duration;
            _Tween_.style = style;
            _Tween_.delay = delay;
            _Tween_.enabled = true;
            _Tween_.ResetToBeginning();
        }

		/// <summary>
		/// The first name is looked up globally. Any remaining names form a path of direct children
		/// below it; a missing first object gives null. At least one name is required.
		/// </summary>
		public static GameObject FindGameObject(params string[] names){
			GameObject targetGo = null;
			targetGo = GameObject.Find(names[0]);
			if(names.Length > 1 && targetGo != null){

				// Copies names[1..] so the first name, already used by the global search, isn't
				// looked for again among the children.
				List<string> nameList = new List<string>();
				for(int i = 1 ; i < names.Length ; i++){
					nameList.Add(names[i]);		
				}
                               	
				// If any step of the child path is missing this becomes null, replacing the object
				// found globally.
				targetGo = FindChildObject(targetGo, nameList.ToArray());
			}
            return targetGo;
        }

        /// <summary>
        /// At each level takes the first direct child whose name matches the head of the list and
        /// recurses with the rest: with parent Root and names Panel, Button it matches Root/Panel,
        /// then looks for Button among Panel's children. Only the first matching sibling is tried.
        /// childName must hold at least one name when parent has children.
        /// </summary>
        public static GameObject FindChildObject(GameObject parent, params string[] childName)
        {
            GameObject findObj = null;
            Transform childTrans = null;
			// Works on a copy so removing the matched head leaves the caller's array untouched.
			List<string> list = new List<string>(childName);
            for (int i = 0; i < parent.transform.childCount; i++)
            {
                childTrans = parent.transform.GetChild(i);
				if (childTrans.name.Equals(list[0]))
                {
					list.RemoveAt(0);
					if(list.Count == 0){
						findObj = childTrans.gameObject;
					}else{
						findObj = FindChildObject(childTrans.gameObject, list.ToArray());
					}
					break;
                }
            }
            if (findObj == null)
            {
                // Names are joined without a separator; because each recursive level logs its own
                // failure, a miss deep in the path produces a warning at every level above it.
                Debug.LogWarning(string.Format("FindChildObject Failed : {0},{1}", parent.name, string.Concat(childName)));
            }
            return findObj;
        }

        /// <summary>
        /// Returns the nearest ancestor named parentName, starting at gObj's parent; gObj itself is
        /// never compared, and null comes back once the root is passed without a match.
        /// </summary>
        public static GameObject FindParentObject(GameObject gObj, string parentName)
        {
            GameObject parentObj = null;
            Transform parentTrans = null;
            if (gObj.transform.parent != null)
            {
                parentTrans = gObj.transform.parent;
                if (parentTrans.name.Equals(parentName))
                {
                    parentObj = parentTrans.gameObject;
                }
                else
                {
                    parentObj = FindParentObject(parentTrans.gameObject, parentName);
                }
            }
            return parentObj;
        }

        /// <summary>
        /// Returns the existing T on gObj, or logs a warning and adds a new one, so a missing
        /// component is created rather than reported as null.
        /// </summary>
        public static T FindComponent<T>(GameObject gObj) where T : Component
        {
            T component = gObj.GetComponent<T>();
            if (component == null)
            {
                Debug.LogWarning(string.Format("FindComponent Failed : {0},{1}", gObj.name, typeof(T).ToString()));
                component = gObj.AddComponent<T>();
            }
            return component;
        }

        /// <summary>
        /// Null only when no ancestor has the name; a found ancestor without T gets one added.
        /// </summary>
        public static T FindParentComponet<T>(GameObject gObj, string parentName) where T : Component
        {
            GameObject parentObj = FindParentObject(gObj, parentName);
            T component = default(T);
            if (parentObj != null)
            {
                component = FindComponent<T>(parentObj);
            }
            return component;
        }

        /// <summary>
        /// Null only when the child path can't be followed; otherwise the child's T, added if
        /// absent.
        /// </summary>
        public static T FindChildComponent<T>(GameObject gObj, params string[] childName) where T : Component
        {
            GameObject childObj = FindChildObject(gObj, childName);
            T component = default(T);
            if (childObj != null)
            {
                component = FindComponent<T>(childObj);
            }
            return component;
        }

        /// <summary>
        /// Uses src's runtime type, which may be a subclass of T, to get or add the matching
        /// component on dest. Public instance fields are copied first, then public properties that
        /// can be both read and written; values are assigned as they are, so reference-type members
        /// point at the same objects as src's.
        /// </summary>
        public static T CopyComponent<T>(T src, GameObject dest) where T : Component
        {
            Type type = src.GetType();
            T oldComponent = (dest.GetComponent(type) as T);
            // Unity's bool conversion also treats a destroyed component as missing.
            if (!oldComponent)
            {
                oldComponent = (dest.AddComponent(type) as T);
            }
            // GetFields with no flags returns public fields including static ones, hence the
            // static check below.
            FieldInfo[] FieldInfos = type.GetFields();
            FieldInfo FieldInfo;
            for (int i = 0; i < FieldInfos.Length; i++)
            {
                FieldInfo = FieldInfos[i];
                if (FieldInfo.IsStatic)
                {
                    continue;
                }
                FieldInfo.SetValue(oldComponent, FieldInfo.GetValue(src));
            }

            // Copy all the properties
            PropertyInfo[] PropertyInfos = type.GetProperties();
            PropertyInfo PropertyInfo;
            for (int i = 0; i < PropertyInfos.Length; i++)
            {
                PropertyInfo = PropertyInfos[i];
                // 'name' is skipped because on a Component it reads and writes the GameObject's
                // name, which would rename dest.
                if (!PropertyInfo.CanWrite || !PropertyInfo.CanRead || PropertyInfo.Name == "name")
                {
                    continue;
                }
                PropertyInfo.SetValue(oldComponent, PropertyInfo.GetValue(src, null), null);
            }
            return oldComponent;
        }

        /// <summary>
        /// Walks children from last to first so indices stay valid; Unity defers the destruction,
        /// so the children remain until the end of the current frame.
        /// </summary>
        public static void DestoryChildObject(GameObject parent)
        {
            for (int i = parent.transform.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.DestroyObject(parent.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Reads value as pairs of hex digits, without prefix, in R, G, B, A order, scaling each
        /// from 0-255 to 0-1. Channels not given stay at 255: 'FF8000' gives (1, 0.502, 0, 1), an
        /// empty string gives white, and 'FF800080' sets alpha to 128/255. The length must be even
        /// and at most eight.
        /// </summary>
        public static Color GetColor(string value)
        {
            float[] colors = new float[4] { 255f, 255f, 255f, 255f };
            int index = 0;
            for (int i = 0; i < value.Length; i += 2)
            {
                colors[index] = Convert.ToInt32(value[i].ToString() + value[i + 1].ToString(), 16);
                index++;
            }
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = colors[i] / 255f;
            }
            return new Color(colors[0], colors[1], colors[2], colors[3]);
        }

        /// <summary>
        /// Scales each 0-255 component to 0-1 without clamping; (255, 128, 0) gives (1, 0.502, 0,
        /// 1).
        /// </summary>
        public static Color GetColor(int red, int green, int blue, int alpha = 255)
        {
            float R = red / 255f;
            float G = green / 255f;
            float B = blue / 255f;
            float A = alpha / 255f;
            return new Color(R, G, B, A);
        }

        /// <summary>
        /// TimeSpan의 toString()형식을 변환 한것 : 00:00:00.000
        /// </summary>
        public static TimeSpan GetTimeSpan(string data)
        {
            // Null or empty input yields a zero span.
            if (string.IsNullOrEmpty(data)) return new TimeSpan();

            // '01:02:03.250' splits into '01:02:03' and '250'; without a dot there is no
            // millisecond part.
            string[] spilt = data.Split('.');
            bool isMilliSec = false;
            if (spilt.Length >= 2)
            {
                isMilliSec = true;
            }
            string[] temp = spilt[0].Split(':');
            // Exactly three colon-separated fields are required; anything else is logged and gives
            // a zero span.
            if (temp.Length != 3)
            {
                Debug.LogError("GetTimeSpan Error : " + data);
                return new TimeSpan();
            }
            string[] secData = new string[temp.Length];

            // Keeps only the digits of each field, dropping spaces or signs; a field with no
            // digits leaves null, which int.Parse rejects with an exception.
            for (int i = 0; i < temp.Length; i++)
            {
                string strData = temp[i];
                for (int j = 0; j < strData.Length; j++)
                {
                    if (strData[j] >= '0' && strData[j] <= '9')
                        secData[i] += strData[j];
                }
                temp[i] = secData[i];
            }
            int ms = 0;
            if (isMilliSec)
            {
                // The digits after the dot are parsed as a whole millisecond count, so '250' gives
                // 250 ms.
                ms = int.Parse(spilt[1]);
            }

            // Days are passed as zero and TimeSpan normalises larger fields, so '25:00:00' becomes
            // one day and one hour.
            TimeSpan rateTime = new TimeSpan(0, int.Parse(temp[0]), int.Parse(temp[1]), int.Parse(temp[2]), ms);
            return rateTime;
        }

        public static TimeSpan GetTimeSpan(float data)
        {
            // Treats data as seconds converted to 100 ns ticks: 1.5 becomes 15,000,000 ticks.
            return new TimeSpan((long)(data * 10000000.0f));
        }

        public static TimeSpan GetTimeLength(TimeSpan tss, TimeSpan tse)
        {
            // End minus start, so negative when tse precedes tss.
            TimeSpan ts = tse - tss;
            return ts;
        }

        /// <summary>
        /// Sums the Hours, Minutes, Seconds and Milliseconds components as seconds, leaving out
        /// Days: 1:02:03.500 gives 3600 + 120 + 3 + 0.5 = 3723.5.
        /// </summary>
        public static float GetTimeToFloat(TimeSpan ts)
        {
            float time;
            int hour, min, sec, milli;

            hour = ts.Hours * 60 * 60;
            min = ts.Minutes * 60;
            sec = ts.Seconds;
            milli = ts.Milliseconds;

            time = (float)hour + (float)min + sec + (float)(((float)milli) / 1000f);

            return time;
        }

        /// <summary>
        /// Hours come from TotalHours, so spans past a day keep counting up, and the hour field
        /// appears only when at least one: 3723.5 s gives '01:02:03', or '01:02:03.500' with
        /// isMilliSecond, while 90 s gives '01:30'.
        /// </summary>
        public static string GetTimeToString(TimeSpan ts, bool isMilliSecond = false)
        {
            int hour = (int)ts.TotalHours;
            int min = ts.Minutes;
            int sec = ts.Seconds;
            int millisec = ts.Milliseconds;
            string time = string.Empty;
            if (hour > 0)
            {
                time = string.Format("{0}:{1}:{2}", hour.ToString("d2"), min.ToString("d2"), sec.ToString("d2"));
            }
            else
            {
                time = string.Format("{0}:{1}", min.ToString("d2"), sec.ToString("d2"));
            }

            if (isMilliSecond)
            {
                time += string.Format(".{0}", millisec.ToString("d3"));
            }
            return time;
        }

        /// <summary>
        /// Enum.Parse matches names case-sensitively and throws for a name not defined in T.
        /// </summary>
        public static T GetEnumParse<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
