using UnityEngine;
using System.Collections;
using SA.Common.Pattern;
using System;
using System.Text.RegularExpressions;


using PelraRa.Json;

/// <summary>
/// Keeps a clock tied to server time. getServerTime reads the server's time once and records the
/// local time of that read, and Now adds the local time elapsed since then. Going to background
/// marks the sync failed, and returning fetches again.
/// </summary>
public class TimeManager : Singleton<TimeManager> {

	private bool mIsBackground = false;
	private bool mIsSuccess = false;
	public bool isSuccess
	{
		get{ return mIsSuccess;}
	}

	private DateTime mServerTime;
	private DateTime mLocalTime;
	
	private int tryCnt = 3;

	public void startGetServerTime()
	{
		StartCoroutine(getServerTime ());
	}

	public DateTime Now
	{
		get{
			// Server 12:00:00 read at local 09:00:00, asked at local 09:05:30, gives 12:05:30;
			// before any read both fields are DateTime.MinValue, so Now equals the local clock.
			TimeSpan interval = DateTime.Now.Subtract(mLocalTime);
			return mServerTime.Add(interval);
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (pause) {
			mIsBackground = true;
			this.mIsSuccess = false;
		} else {
			if (mIsBackground) {
				StartCoroutine(getServerTime ());
			}

			this.mIsBackground = false;
		}
	}

	IEnumerator getServerTime() {
		
		try {
			WWW www = new WWW("http://billing.timeserver.example/GetServerTimer");		
			
			
			yield return www;

			if( www.error != null)
			{
				Debug.Log("www error:"+www.error);
				yield break;
			}
			
			string unescape = Regex.Unescape(www.text);
			JSONObject json = new JSONObject(unescape, -2,false,false);
			if(json == null)
			{
				Debug.Log("Failed Result:"+unescape);
				yield break;
			}
			
			
			// Expects an "Item" array whose first entry holds a "servertime" string that
			// DateTime.Parse accepts.
			JSONObject jsonFirst = json["Item"][0];
			
			string strServerTime = jsonFirst["servertime"].str;
			
			mServerTime = DateTime.Parse(strServerTime);
			mLocalTime = DateTime.Now;
			
			mIsSuccess = true;
		} finally {
			// The finally block runs on every exit, including errors and exceptions; a failure
			// starts a new attempt, up to three retries, then resets the count.
			if (!mIsSuccess) {
				if (tryCnt > 0) {
					StartCoroutine (getServerTime ());
					tryCnt--;
				} else {
					tryCnt = 3;
				}
			}
		}
	}
}
