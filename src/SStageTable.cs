/*
 * Holds one stage record. It is reached either by the key chapter_stage or by scanning the table
 * for its chapter field.
 */
using UnityEngine;
public class SStageTable : ITableLoad
{
    public object Load(ByteBuffer byteBuffer)
    {
        // GetStageTable builds keys such as "2_1" from the chapter and stage numbers, so this id
        // is expected to equal chapter, "_" and stage.
        id = byteBuffer.ReadString(16);
        chapter = byteBuffer.ReadInt();
        stage = byteBuffer.ReadInt();
        // GetSectionTables uses section_num to build section keys 1..section_num.
        section_num = byteBuffer.ReadInt();
        road_res = byteBuffer.ReadString(128);
        paths_res = byteBuffer.ReadString(512);
        reward = byteBuffer.ReadString(128);
        name = byteBuffer.ReadString(32);
        desc = byteBuffer.ReadString(256);
        return id;
    }
    public string id = string.Empty;
    public int chapter;
    public int stage;
    public int section_num;
    public string road_res = string.Empty;
    public string paths_res = string.Empty;
    public string reward = string.Empty;
    public string name = string.Empty;
    public string desc = string.Empty;
}
