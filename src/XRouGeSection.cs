/*
 * Looks up the section table entry for the player's current chapter, stage and section.
 */
using UnityEngine;

public class XRouGeSection  {

    public static void Open(System.Action cb = null) {
        var chapter = XDataMgr.instance.GetPlayerChapter();
        var section = XStaticMgr.instance.GetSectionTable(chapter.chapter, chapter.stage, chapter.section);
    }
}
