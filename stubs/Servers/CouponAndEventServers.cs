// Stand-in for the game's coupon server (CouponManager, CouponServerData) and time-event server (TimeEventManager,
// DataServerEvent): they answer from Servers/coupons.json and Servers/events.json; a coupon code and an event's
// reward are given once (remembered in files in the prefs folder, so a restart still refuses them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class CouponServerData
{
    public class Reward
    {
        public int compIdx;
        public int compCnt;
    }
}

public class DataServerEvent
{
    public class Comp
    {
        public int compIdx;
        public int compCnt;
        public string compDesc;
    }

    public string evtName;
    public Comp[] compList;
}

public class CouponManager : SA.Common.Pattern.Singleton<CouponManager>
{
    // An unknown or used code answers an empty array.
    public event Action<CouponServerData.Reward[]> OnReward;

    public void CouponCheck(string code)
    {
        Dictionary<string, CouponServerData.Reward[]> coupons = ServerFiles.Read<Dictionary<string, CouponServerData.Reward[]>>("coupons.json");
        CouponServerData.Reward[] rewards;
        if (code == null || ServerFiles.Given("coupons_used.txt", code) || !coupons.TryGetValue(code, out rewards))
            rewards = new CouponServerData.Reward[0];
        else
            ServerFiles.MarkGiven("coupons_used.txt", code);
        Debug.Log("CouponCheck " + code + ": " + rewards.Length + " reward(s)");
        if (OnReward != null)
            OnReward(rewards);
    }
}

public class TimeEventManager : SA.Common.Pattern.Singleton<TimeEventManager>
{
    class EventRow : DataServerEvent
    {
        public DateTime start { get; set; }
        public DateTime end { get; set; }
    }

    public event Action<DataServerEvent> OnHasEvent;

    // Raises OnHasEvent for each event active today whose reward was not given yet.
    public void CheckEvent()
    {
        foreach (EventRow row in ServerFiles.Read<EventRow[]>("events.json"))
        {
            if (DateTime.Today < row.start.Date || DateTime.Today > row.end.Date || ServerFiles.Given("events_given.txt", row.evtName))
                continue;
            ServerFiles.MarkGiven("events_given.txt", row.evtName);
            if (OnHasEvent != null)
                OnHasEvent(row);
        }
    }
}

static class ServerFiles
{
    public static T Read<T>(string fileName)
    {
        string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Servers", fileName));
        return JsonSerializer.Deserialize<T>(text, new JsonSerializerOptions { IncludeFields = true });
    }

    public static bool Given(string listName, string key)
    {
        string file = Path.Combine(Engine.PrefsFolder, listName);
        return File.Exists(file) && File.ReadAllLines(file).Contains(key);
    }

    public static void MarkGiven(string listName, string key)
    {
        Directory.CreateDirectory(Engine.PrefsFolder);
        File.AppendAllLines(Path.Combine(Engine.PrefsFolder, listName), new[] { key });
    }
}
