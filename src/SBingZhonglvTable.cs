/*
 * Holds one per-level record for a unit type, read in a fixed order from a ByteBuffer. money is
 * the only long column.
 */
using UnityEngine;

public class SBingZhonglvTable : ITableLoad
{
    public object Load(ByteBuffer byteBuffer)
    {
        // GetSBingZhonglvTable looks records up by bingzhong id, "_" and lv, for example "101_3".
        // Each id is therefore expected in that joined form.
        id = byteBuffer.ReadString(64);
        bingzhong_id = byteBuffer.ReadString(16);
        lv = byteBuffer.ReadInt();
        money = byteBuffer.ReadLong();
        suipian = byteBuffer.ReadInt();
        tili = byteBuffer.ReadInt();
        guanggao = byteBuffer.ReadInt();
        life = byteBuffer.ReadInt();
        damage = byteBuffer.ReadInt();
        yiliaoliang = byteBuffer.ReadInt();
        texture1 = byteBuffer.ReadString(64);
        skin_zidan_id = byteBuffer.ReadString(64);

        return id;
    }

    public string id = string.Empty;
    public string bingzhong_id = string.Empty;
    public int lv;
    public long money;
    public int suipian;
    public int tili;
    public int guanggao;
    public int life;
    public int damage;
    public int yiliaoliang;
    public string texture1 = string.Empty;
    public string skin_zidan_id = string.Empty;

}
