/*
 * Holds one per-level building record, read in a fixed order from a ByteBuffer: two strings, four
 * ints, then three floats.
 */
using UnityEngine;

public class SJianZhulvTable : ITableLoad
{
    public object Load(ByteBuffer byteBuffer)
    {
        // GetJianZhuLv looks records up by jianzhu_id, "_" and lv, for example "7_2". This id is
        // expected in that form.
        id = byteBuffer.ReadString(64);
        jianzhu_id = byteBuffer.ReadString(16);
        lv = byteBuffer.ReadInt();
        life = byteBuffer.ReadInt();
        damage = byteBuffer.ReadInt();
        soldier_lv = byteBuffer.ReadInt();
        zaobingjiasu = byteBuffer.ReadFloat();
        shabaojianshang = byteBuffer.ReadFloat();
        fangkongpaocd = byteBuffer.ReadFloat();

        return id;
    }

    public string id = string.Empty;
    public string jianzhu_id = string.Empty;
    public int lv;
    public int life;
    public int damage;
    public int soldier_lv;
    public float zaobingjiasu;
    public float shabaojianshang;
    public float fangkongpaocd;
}
