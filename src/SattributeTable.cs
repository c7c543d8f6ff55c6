/*
 * Holds one attribute record, read column by column from a ByteBuffer. Load makes 44 reads, one
 * for each field. It mixes ints, floats and strings with fixed length arguments in a set sequence,
 * and that sequence is the record layout. XStaticMgr.GetSattributeTable returns these records by
 * their string id.
 */
using UnityEngine;

public class SattributeTable : ITableLoad
{
    /// <summary>
    /// Reads the columns strictly top to bottom. Adding or removing a column means adding or
    /// removing the matching read at the same position here, and changing the data with it.
    /// </summary>
    public object Load(ByteBuffer byteBuffer)
    {
        id = byteBuffer.ReadString(16);
        name = byteBuffer.ReadString(32);
        type = byteBuffer.ReadInt();
        res = byteBuffer.ReadString(64);
        zidan_id = byteBuffer.ReadString(64);
        width = byteBuffer.ReadInt();
        height = byteBuffer.ReadInt();
        sight_distance = byteBuffer.ReadFloat();
        attack_distance = byteBuffer.ReadFloat();
        bullet_num = byteBuffer.ReadInt();
        attack_cd = byteBuffer.ReadFloat();
        loading_time = byteBuffer.ReadFloat();
        accuracy = byteBuffer.ReadFloat();
        car_life = byteBuffer.ReadInt();
        car_damage = byteBuffer.ReadInt();
        default_dead_time = byteBuffer.ReadFloat();
        long_dead_time = byteBuffer.ReadFloat();
        move_speed = byteBuffer.ReadFloat();
        hp_slider_show = byteBuffer.ReadInt();
        dead_tili = byteBuffer.ReadInt();
        dead_exp = byteBuffer.ReadInt();
        dead_model = byteBuffer.ReadString(64);
        birth_ani_time = byteBuffer.ReadFloat();
        atk_ani_time = byteBuffer.ReadFloat();
        atk_ani_shoot_time = byteBuffer.ReadFloat();
        reload_ani_time = byteBuffer.ReadFloat();
        move_ani_time = byteBuffer.ReadFloat();
        move_ani_move_dis = byteBuffer.ReadFloat();
        shoot_sound = byteBuffer.ReadString(64);
        is_shoot_sound_loop = byteBuffer.ReadInt();
        hit_sound = byteBuffer.ReadString(64);
        dead_eff_sound = byteBuffer.ReadString(64);
        shoot_eff = byteBuffer.ReadString(64);
        hit_eff = byteBuffer.ReadString(64);
        dead_eff = byteBuffer.ReadString(64);
        // The two state columns come in interleaved pairs: state_hp_0, state_eff_0, then
        // state_hp_1, state_eff_1.
        state_hp_0 = byteBuffer.ReadInt();
        state_eff_0 = byteBuffer.ReadString(64);
        state_hp_1 = byteBuffer.ReadInt();
        state_eff_1 = byteBuffer.ReadString(64);
        model_attack_distance = byteBuffer.ReadFloat();
        model_attack_angle = byteBuffer.ReadFloat();
        kangxing_zidan = byteBuffer.ReadInt();
        kangxing_baozha = byteBuffer.ReadInt();
        kangxing_chuantou = byteBuffer.ReadInt();
        // Key used by GetSattributeTable.
        return id;
    }

    /// <summary>
    /// Numeric fields are declared here, with strings after them. This grouping does not follow the
    /// read order in Load, so the reads, not these declarations, are the reference when columns
    /// change.
    /// </summary>
    public int type;
    public int width;
    public int height;
    public float sight_distance;
    public float attack_distance;
    public int bullet_num;
    public float attack_cd;
    public float loading_time;
    public float accuracy;
    public int car_life;
    public int car_damage;
    public float default_dead_time;
    public float long_dead_time;
    public float move_speed;
    public int hp_slider_show;
    public int dead_tili;
    public int dead_exp;
    public float birth_ani_time;
    public float atk_ani_time;
    public float atk_ani_shoot_time;
    public float reload_ani_time;
    public float move_ani_time;
    public float move_ani_move_dis;
    public int is_shoot_sound_loop;
    public int state_hp_0;
    public int state_hp_1;
    public float model_attack_distance;
    public float model_attack_angle;
    public int kangxing_zidan;
    public int kangxing_baozha;
    public int kangxing_chuantou;

    /// <summary>
    /// Every string starts as string.Empty, so a record created with new() and never loaded still
    /// has non-null strings.
    /// </summary>
    public string id = string.Empty;
    public string name = string.Empty;
    public string res = string.Empty;
    public string zidan_id = string.Empty;
    public string dead_model = string.Empty;
    public string shoot_sound = string.Empty;
    public string hit_sound = string.Empty;
    public string dead_eff_sound = string.Empty;
    public string shoot_eff = string.Empty;
    public string hit_eff = string.Empty;
    public string dead_eff = string.Empty;
    public string state_eff_0 = string.Empty;
    public string state_eff_1 = string.Empty;

}
