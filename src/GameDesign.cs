/*
 * Loads the game's design tables from tab-separated text assets into typed rows, reached through a
 * lazily built singleton. LoadAllData walks the public fields of GameDesign by reflection, then
 * each file object's public fields, and asks every Sheet to load the asset at prefix + file class
 * name + "/" + sheet class name. Each Sheet<T> reads its header row as field names of T and fills
 * one T per data line, so a new column needs a public field of the same name. SetPathLoad has to
 * be called before LoadAllData for a prefix to apply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Design data. Each sheet is one tab-separated text asset, path + file + "/" + sheet, whose header row names
/// the fields of its PropertyDetail.
/// </summary>
public class GameDesign
{
    static GameDesign _instance;
    public static GameDesign Instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameDesign();
            return _instance;
        }
    }

    /// <summary>
    /// The prefix is joined without a separator, so a folder prefix needs its own trailing "/",
    /// e.g. "Design/" + "FileDesign/SheetCharacter".
    /// </summary>
    string _pathLoad = "";

    public FileDesign _FileDesign = new FileDesign();
    public FileSkyDance_Relic _FileSkyDance_Relic = new FileSkyDance_Relic();
    public FileSkyDance_Challenges _FileSkyDance_Challenges = new FileSkyDance_Challenges();
    public FileSkyDance_DailyQuest _FileSkyDance_DailyQuest = new FileSkyDance_DailyQuest();

    public void SetPathLoad(string path)
    {
        _pathLoad = path;
    }

    public void LoadAllData()
    {
        // Only public instance fields are visited, so the private static _instance is not; every
        // public field of every file object must hold a Sheet, or the cast throws.
        foreach (FieldInfo file in GetType().GetFields())
        {
            object fileData = file.GetValue(this);
            foreach (FieldInfo sheet in file.FieldType.GetFields())
            {
                ((Sheet)sheet.GetValue(fileData)).Load(_pathLoad + file.FieldType.Name + "/" + sheet.FieldType.Name);
            }
        }
    }

    public abstract class Sheet
    {
        public int totalData;
        public abstract void Load(string path);
    }

    public class Sheet<T> : Sheet where T : new()
    {
        /// <summary>
        /// Before Load there are no rows and totalData is 0.
        /// </summary>
        public T[] _propertyDetail = new T[0];

        public override void Load(string path)
        {
            // Removing "\r" lets files with CRLF line ends parse the same as LF.
            string[] lines = Resources.Load<TextAsset>(path).text.Replace("\r", "").Split('\n');
            string[] header = lines[0].Split('\t');
            List<T> rows = new List<T>();
            for (int i = 1; i < lines.Length; i++)
            {
                // Blank lines, such as the one after a trailing newline, are skipped.
                if (lines[i].Length == 0)
                    continue;
                string[] cells = lines[i].Split('\t');
                T row = new T();
                for (int c = 0; c < header.Length; c++)
                {
                    // Column order is free; a header without a public field of that exact name
                    // gives null here and the load throws, as does a row with fewer cells than the
                    // header.
                    FieldInfo field = typeof(T).GetField(header[c]);
                    // Cells convert with the invariant culture; an empty cell works for a string
                    // field but throws for an int.
                    field.SetValue(row, Convert.ChangeType(cells[c], field.FieldType, CultureInfo.InvariantCulture));
                }
                rows.Add(row);
            }
            // The array is replaced only after every line parsed, so a throw leaves the earlier
            // rows in place.
            _propertyDetail = rows.ToArray();
            totalData = rows.Count;
        }
    }

    public class FileDesign
    {
        public SheetCharacter _SheetCharacter = new SheetCharacter();
        public SheetIAP _SheetIAP = new SheetIAP();

        public class SheetCharacter : Sheet<SheetCharacter.PropertyDetail>
        {
            /// <summary>
            /// Field names must match the header text exactly.
            /// </summary>
            public class PropertyDetail
            {
                public string name;
                public int sort_index;
                public int shop_type;
                public int status;
                public int skin_count;
                public int coinBuy;
                public int trophyBuy;
                public int skin01_coinBuy;
                public int skin01_trophyBuy;
                public int skin02_coinBuy;
                public int skin02_trophyBuy;
                public int skin03_coinBuy;
                public int skin03_trophyBuy;
                public int skin04_coinBuy;
                public int skin04_trophyBuy;
                public int skin05_coinBuy;
                public int skin05_trophyBuy;
            }
        }

        public class SheetIAP : Sheet<SheetIAP.PropertyDetail>
        {
            public class PropertyDetail
            {
                public string ID;
                public string name;
                public int value;
                public string price;
                public int enable;
            }
        }
    }

    public class FileSkyDance_Relic
    {
        public SheetRelics _SheetRelics = new SheetRelics();
        public SheetReview _SheetReview = new SheetReview();

        public class SheetRelics : Sheet<SheetRelics.PropertyDetail>
        {
            public class PropertyDetail
            {
                public string relic;
                public string quest;
                public int value;
            }
        }

        public class SheetReview : Sheet<SheetReview.PropertyDetail>
        {
            public class PropertyDetail
            {
                public int character_id;
                public int relic_id;
            }
        }
    }

    public class FileSkyDance_Challenges
    {
        public Sheetquest_design _Sheetquest_design = new Sheetquest_design();
        public Sheetquest_type _Sheetquest_type = new Sheetquest_type();

        public class Sheetquest_design : Sheet<Sheetquest_design.PropertyDetail>
        {
            public class PropertyDetail
            {
                public int challenge;
                public string quest_id;
                public int value;
                public int value_2;
            }
        }

        public class Sheetquest_type : Sheet<Sheetquest_type.PropertyDetail>
        {
            public class PropertyDetail
            {
                public string quest_id;
                public string quest_description;
            }
        }
    }

    public class FileSkyDance_DailyQuest
    {
        public SheetDaily_Description _SheetDaily_Description = new SheetDaily_Description();

        public class SheetDaily_Description : Sheet<SheetDaily_Description.PropertyDetail>
        {
            public class PropertyDetail
            {
                public string day_1;
                public string day_2;
                public string day_3;
                public string day_4;
                public string day_5;
            }
        }
    }
}
