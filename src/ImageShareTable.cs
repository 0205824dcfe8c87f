/*
 * Loads share entries from the Data/ImageShareTable XML once into a static dictionary keyed by
 * ShrID, and lets callers find the IDs that belong to an image.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImageShareTable
{
    private const string xmlPath = "Data/ImageShareTable";
    private static Dictionary<string, ShareInfo> table;

    public enum ShareType { twitter, facebook }

    public class ShareInfo
    {
        public string ShrID = string.Empty;
        public string imgName = string.Empty;
        public string shareImg = string.Empty;
        public string message = string.Empty;
        public int type = 0;	//type == 0 : twitter	type == 1 : facebook
        public int reward = 0;
    }

    public ImageShareTable()
    {
        if (ImageShareTable.table == null)
        {
            // If the read returns null, the table stays null and getTable returns null; the next
            // constructor call tries the read again.
            List<ShareInfo> list = XmlParser.Read<ShareInfo>(xmlPath, false, false, false);

            if (list != null)
            {
                ImageShareTable.table = new Dictionary<string, ShareInfo>();

                for (int i = 0; i < list.Count; i++)
                {
                    // Dictionary.Add throws if two entries have the same ShrID.
                    ImageShareTable.table.Add(list[i].ShrID, list[i]);
                }
            }
        }
    }

    public Dictionary<string, ShareInfo> getTable()
    {
        return ImageShareTable.table;
    }

    /// <summary>
    /// Scans every entry and returns the keys of those whose imgName matches exactly, or an empty
    /// array if none do.
    /// </summary>
    public string[] getMatchKeys(string imgName)
    {
       List<string> list = new List<string>();
       List<string> keys = new List<string>(ImageShareTable.table.Keys);

       for (int i = 0 ; i < ImageShareTable.table.Count ; i++)
       {
           if (ImageShareTable.table[keys[i]].imgName == imgName)
           {
               list.Add(keys[i]);
           }
       }

       return list.ToArray();
    }
}
