/*
 * Holds one section record. GetSectionTable finds it by the key chapter_stage_section, for example
 * "1_2_3". The wave column is read with the largest string length in these tables.
 */
using UnityEngine;
public class SSectionTable : ITableLoad
{
    public object Load(ByteBuffer byteBuffer)
    {
        id = byteBuffer.ReadString(16);
        chapter = byteBuffer.ReadInt();
        stage = byteBuffer.ReadInt();
        section = byteBuffer.ReadInt();
        wave = byteBuffer.ReadString(2048);
        return id;
    }
    public string id = string.Empty;
    public int chapter;
    public int stage;
    public int section;
    public string wave = string.Empty;
   }
