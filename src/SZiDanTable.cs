/*
 * Holds one record from the ZiDan table, read from a ByteBuffer in a fixed order. The first two
 * strings come before three floats, and five strings follow them. The field declarations are in a
 * different order, which has no effect on reading.
 */
using UnityEngine;

public class SZiDanTable : ITableLoad
{
    public object Load(ByteBuffer byteBuffer)
    {
        id = byteBuffer.ReadString(16);
        zidan_res = byteBuffer.ReadString(64);
        bullet_flying_speed = byteBuffer.ReadFloat();
        bomb_time = byteBuffer.ReadFloat();
        zidan_radius = byteBuffer.ReadFloat();
        type = byteBuffer.ReadString(32);
        move_type = byteBuffer.ReadString(32);
        next_id = byteBuffer.ReadString(16);
        shoot_sound = byteBuffer.ReadString(64);
        hit_sound = byteBuffer.ReadString(64);

        // GetZiDan looks records up by this returned id.
        return id;
    }

    public string id = string.Empty;
    public string zidan_res = string.Empty;
    public string type = string.Empty;
    public string move_type = string.Empty;
    public float bullet_flying_speed;
    public float bomb_time;
    public float zidan_radius;
    public string next_id = string.Empty;
    public string shoot_sound = string.Empty;
    public string hit_sound = string.Empty;
}
