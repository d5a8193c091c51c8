/*
 * Loads read-only lookup tables from JSON files in a Config folder beside the program and answers
 * lookups by id. Each table class is a singleton over ConfigMgr. Its Init reads the whole named
 * file into a dictionary keyed by string, and getVO turns an int id into that key. Item names go
 * through two tables: the item table, then the language table. The colour table rewrites colour
 * tags inside text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using LitJson;
using ZeroHot;

namespace ILGame
{
    /// <summary>
    /// One table of Config/, read with LitJson: an object whose keys are the ids.
    /// </summary>
    public abstract class ConfigMgr<T, TVO> : HotSingleton<T> where T : ConfigMgr<T, TVO>, new()
    {
        /// <summary>
        /// Keyed by the JSON object's property names as strings, so id 5 is stored and looked up as
        /// "5".
        /// </summary>
        private Dictionary<string, TVO> table;

        protected abstract string file { get; }

        protected override void Init()
        {
            table = JsonMapper.ToObject<Dictionary<string, TVO>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Config", file)));
        }

        public override void Destroy()
        {
        }

        public TVO getVO(int id)
        {
            // An int key such as 42 becomes "42" to match the JSON property name.
            return get(id.ToString());
        }

        protected TVO get(string key)
        {
            TVO vo;
            // An absent key gives default(TVO). That is null for the string and class tables, so
            // callers check before reading fields.
            return table.TryGetValue(key, out vo) ? vo : default(TVO);
        }
    }

    public class ConfigTipMgr : ConfigMgr<ConfigTipMgr, string>
    {
        protected override string file { get { return "tips.json"; } }

        public string getTips(int code)
        {
            // A code missing from tips.json gives an empty string rather than null.
            return getVO(code) ?? "";
        }
    }

    public class ConfigLanguageMgr : ConfigMgr<ConfigLanguageMgr, string>
    {
        protected override string file { get { return "language.json"; } }
    }

    public static class FGUIUtils
    {
        public static string GetStringByLangID(int id)
        {
            // An id missing from language.json gives an empty string rather than null.
            return ConfigLanguageMgr.Ins.getVO(id) ?? "";
        }
    }

    public class ConfigPopTipsVO
    {
        public int message;
    }

    public class ConfigPopTipsMgr : ConfigMgr<ConfigPopTipsMgr, ConfigPopTipsVO>
    {
        protected override string file { get { return "poptips.json"; } }
    }

    public class ConfigItemVO
    {
        /// <summary>
        /// A language-table id, not display text; getName turns it into the name.
        /// </summary>
        public int name;
        public int quality;
        public bool isEquip;
    }

    public class ConfigItemMgr : ConfigMgr<ConfigItemMgr, ConfigItemVO>
    {
        protected override string file { get { return "item.json"; } }

        /// <summary>
        /// The item's name from the language table; empty for an id not in the item table.
        /// </summary>
        public string getName(int id)
        {
            ConfigItemVO itemVO = getVO(id);
            // Two lookups: the item row, then its name id in the language table. A miss at either
            // step ends in an empty string.
            return itemVO != null ? FGUIUtils.GetStringByLangID(itemVO.name) : "";
        }
    }

    public class ConfigPetEquipVO
    {
        public int name;
    }

    public class ConfigPetEquipMgr : ConfigMgr<ConfigPetEquipMgr, ConfigPetEquipVO>
    {
        protected override string file { get { return "petequip.json"; } }
    }

    public class ConfigColorMgr : ConfigMgr<ConfigColorMgr, string>
    {
        protected override string file { get { return "color.json"; } }

        /// <summary>
        /// Each [color=NAME] whose NAME is in the colour table gets that colour's code.
        /// </summary>
        public string StrFilter(string text)
        {
            // Example: with "red" mapped to "#ff0000", "[color=red]hi" becomes
            // "[color=#ff0000]hi". Since \w+ cannot match "#", a tag already holding a code is
            // never matched again.
            return Regex.Replace(text, @"\[color=(\w+)\]", m =>
            {
                string code = get(m.Groups[1].Value);
                // m.Value is the whole original tag, so a name missing from the table stays as
                // written.
                return code != null ? "[color=" + code + "]" : m.Value;
            });
        }
    }
}
