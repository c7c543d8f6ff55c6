/*
 * Loads the binary config tables from Resources and answers lookups on them. A lazily created
 * singleton holds one ConfigTableBase for each table. Init must run before any getter, because
 * every getter except GetSbingzhongTable uses its table without a null check. Several tables use
 * joined string keys built here, such as "chapter_stage" or "id_lv". The list getters either scan
 * all records or build keys from a parent's count.
 */
using UnityEngine;
using System.Collections.Generic;



public class XStaticMgr
{
    private static XStaticMgr instance_;


   private ConfigTableBase<ExampleTable> examples;
    private ConfigTableBase<SattributeTable> sattributeTable;
    private ConfigTableBase<SattributeSceneTable> sattributesceneTable;
    private ConfigTableBase<SBingZhongTable> sbingzhongTable;
    private ConfigTableBase<SZiDanTable> zidanS;
    private ConfigTableBase<SBingZhonglvTable> sbingzhonglvTable;
    private ConfigTableBase<SJianZhulvTable> jianzhulvTable;
    private ConfigTableBase<SJianZhuTable> jianzhuTable;
    private ConfigTableBase<SChapterTable> chapterTable;
    private ConfigTableBase<SStageTable> stageTable;
    private ConfigTableBase<SSectionTable> sectionTable;

    /// <summary>
    /// Created on first access; the same instance is returned after that.
    /// </summary>
    public static XStaticMgr instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new XStaticMgr();
            }
            return instance_;
        }
    }
    /// <summary>
    /// Each table is loaded separately. A missing resource leaves only that field null and logs an
    /// error, and the remaining tables still load.
    /// </summary>
    public void Init()
    {
       examples = LoadTable<ExampleTable>("ExampleData");
        sattributeTable = LoadTable<SattributeTable>("SattributeData");
        sattributesceneTable = LoadTable<SattributeSceneTable>("SattributeSceneData");
      sbingzhongTable = LoadTable<SBingZhongTable>("SBingZhongData");
        zidanS = LoadTable<SZiDanTable>("SZiDanData");
        sbingzhonglvTable = LoadTable<SBingZhonglvTable>("SBingZhonglvData");
        jianzhulvTable = LoadTable<SJianZhulvTable>("SJianZhulvData");
        jianzhuTable = LoadTable<SJianZhuTable>("SJianZhuData");
        chapterTable = LoadTable<SChapterTable>("SChapterData");
        stageTable = LoadTable<SStageTable>("SStageData");
        sectionTable = LoadTable<SSectionTable>("SSectionData");
    }

    /// <summary>
    /// 根据id获取其他信息
    /// </summary>
    public ExampleTable GetExample(int id)
    {
        // After a hit, the record's fields are logged, and arrayName is read through XStrAry<int>
        // built with ",". That parsed value feeds only the debug log; the raw record is returned.
        ExampleTable info = examples.FindRecord(id);

        if (info != null)
        {
            Debug.Log("intName : " + info.intName);
            Debug.Log("stringName : " + info.stringName);

            XStrAry<int> ary = new XStrAry<int>(",");
            ary.Read(info.arrayName);

            Debug.Log("arrayName : " + ary.DebugStr);
        }

        return info;
    }

    public SattributeTable GetSattributeTable(string id)
    {
        return sattributeTable.FindRecord(id);
    }

    public SattributeSceneTable GetSattributeSceneTable(string scene, string attr_id)
    {
        // For example, scene "s1" and attr_id "101" give the key "s1_101".
        string scene_attr_id = scene +"_"+attr_id;
        return sattributesceneTable.FindRecord(scene_attr_id);
    }

    public SBingZhongTable GetSbingzhongTable(string id)
    {
        SBingZhongTable info=null;
        // A null table yields null here instead of throwing.
        if (sbingzhongTable != null)
        {
            info = sbingzhongTable.FindRecord(id);

        }
        return info;
    }

    public List<SBingZhongTable> GetAllBingZhong(string soldier_type)
    {
        List <SBingZhongTable> lis= new List<SBingZhongTable>();
        // This scans every record, so its cost grows with the table size.
        foreach (SBingZhongTable item in sbingzhongTable.GetAllData().Values)
        {
            if (item.soldier_type.Equals(soldier_type))
            {
                lis.Add(item);
            }
        }
        return lis;
    }

    public SBingZhonglvTable GetSBingZhonglvTable(string id, int lv)
    {
        // For example, id "101" with lv 3 gives the key "101_3".
        string bingzhonglv_id = id + "_" + lv;
        return sbingzhonglvTable.FindRecord(bingzhonglv_id);
    }

    public SZiDanTable GetZiDan(string id)
    {
        return zidanS.FindRecord(id);
    }


    public SJianZhuTable GetJianZhu(string jianzhu_id)
    {
        return jianzhuTable.FindRecord(jianzhu_id);
    }

    public List<SJianZhuTable> GetAllJianZhu()
    {
        List<SJianZhuTable> lis = new List<SJianZhuTable>();
        // This copies all values into a new list, so callers can change the list without touching
        // the table.
        foreach (SJianZhuTable item in jianzhuTable.GetAllData().Values)
        {
            lis.Add(item);
        }

        return lis;
    }

    public SJianZhulvTable GetJianZhuLv(string jianzhu_id,int lv)
    {
        string jianzhulv_id = jianzhu_id + "_" + lv;
        return jianzhulvTable.FindRecord(jianzhulv_id);
    }

    public SChapterTable GetChapterTable(int index)
    {
        return chapterTable.FindRecord(index);
    }

    public SStageTable GetStageTable(int chapter,int stage)
    {
        // For example, chapter 2 and stage 1 give the key "2_1".
        string key = chapter + "_" + stage;
        return stageTable.FindRecord(key);
    }

    public List<SStageTable> GetStageTables(int chapter, bool byStatic=false)
    {
        List<SStageTable> lis = new List<SStageTable>();
        // With byStatic true, the stage table itself is scanned, and every record whose chapter
        // field matches is returned. The chapter table is not consulted.
        if (byStatic)
        {
            foreach (SStageTable item in stageTable.GetAllData().Values)
            {
                if (item.chapter == chapter) lis.Add(item);
            }
        }
        else
        {
            var chapterT = GetChapterTable(chapter);
            if (chapterT == null) return lis;
            // For chapter 2 with stage_num 3, this looks up "2_1", "2_2" and "2_3". Each lookup
            // result is added as returned, so a missing stage row still takes a slot. A missing
            // chapter gives an empty list.
            for (int i = 1; i <= chapterT.stage_num; i++)
            {
                lis.Add(GetStageTable(chapter, i));
            }
        }

        return lis;
    }

    public SSectionTable GetSectionTable(int chapter,int stage,int section)
    {
        string key = chapter + "_" + stage + "_" + section;
        return sectionTable.FindRecord(key);
    }

    public List<SSectionTable> GetSectionTables(int chapter, int stage, bool byStatic = false)
    {
        List<SSectionTable> lis = new List<SSectionTable>();


        // This scan matches on both the chapter and the stage field, and it ignores section_num.
        if (byStatic)
        {
            foreach (SSectionTable item in sectionTable.GetAllData().Values)
            {
                if (item.chapter == chapter && item.stage == stage) lis.Add(item);
            }
        }
        else
        {
            var stageT = GetStageTable(chapter, stage);
            if (stageT == null) return lis;
            // Keys run from 1 up to section_num, for example "1_2_1" and "1_2_2" when section_num
            // is 2.
            for (int i = 1; i <= stageT.section_num; i++)
            {
                lis.Add(GetSectionTable(chapter, stage, i));
            }
        }
        return lis;
    }



    #region 导表数据读取
    public static ConfigTableBase<T> LoadTable<T>(string path) where T : ITableLoad, new()
    {
        // The file is loaded as a TextAsset from Resources under Static/Client, for example
        // Static/Client/SStageData. Its raw bytes are then handed to ConfigTableBase.Load.
        TextAsset am = Resources.Load<TextAsset>("Static/Client/" +path);
        if (am!=null)
        {
            byte[] byts = am.bytes;
            ConfigTableBase<T> tableData = new ConfigTableBase<T>();
            tableData.Load(byts);
            return tableData;
        }
        else
        {
            // This path returns null, and the matching field in Init stays null.
            Debug.LogError("XStaticMgr load table error : " + path);
        }
        return null;
    }
    #endregion
}
