/*
 * Holds one unit-type record, read from a ByteBuffer. The reads run in a fixed sequence that
 * differs from the field declaration order below, and only that sequence has to match the data.
 * XStaticMgr looks these records up by id and filters them by soldier_type.
 */
using UnityEngine;

public class SBingZhongTable : ITableLoad
{
    public object Load(ByteBuffer byteBuffer)
    {
        id = byteBuffer.ReadString(16);
        soldier_type = byteBuffer.ReadString(16);
        order = byteBuffer.ReadInt();
        quality = byteBuffer.ReadInt();
        unlocklv = byteBuffer.ReadInt();
        activate_suipian = byteBuffer.ReadInt();
        name = byteBuffer.ReadString(32);
        num = byteBuffer.ReadInt();
        tili = byteBuffer.ReadInt();
        car_cd = byteBuffer.ReadFloat();
        build_cd = byteBuffer.ReadFloat();
        small_icon = byteBuffer.ReadString(32);
        big_icon = byteBuffer.ReadString(32);
        award_icon = byteBuffer.ReadString(32);
        desc = byteBuffer.ReadString(128);
        texing_desc = byteBuffer.ReadString(128);
        // GetSbingzhongTable uses this returned id as the key. GetAllBingZhong compares
        // soldier_type with an exact, case-sensitive Equals.
        return id;
    }

    public string id = string.Empty;
    public string soldier_type = string.Empty;
    public int order;
    public int quality;
    public int unlocklv;
    public int activate_suipian;
    public string name = string.Empty;
    public string small_icon = string.Empty;
    public string big_icon = string.Empty;
    public string award_icon = string.Empty;
    public int num;
    public int tili;
    public float car_cd;
    public float build_cd;
    public string desc = string.Empty;
    public string texing_desc = string.Empty;
}
