#!/usr/bin/env python3
"""Writes the game's static tables, src/Resources/Static/Client/<Name>Data.bytes.

File layout (read by src/ConfigTableBase.cs and src/ByteBuffer.cs):
  int32 row count, then the rows one after another. A row is its columns in exactly the order
  the row class's Load method reads them (src/S*Table.cs, src/ExampleTable.cs). All numbers are
  little-endian: byte u8, short i16, ushort u16, int i32, uint u32, long i64, float f32 (IEEE).
  A string column ReadString(n) is n bytes: UTF-8 text padded with zero bytes.

Run: python3 tools/make_tables.py  (no dependencies). The rows below are the data.
"""
import os
import struct

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
OUT_DIR = os.path.join(ROOT, "src", "Resources", "Static", "Client")

# --------------------------------------------------------------------------------------------
# Column layouts: (name, type) in Load order. type is a struct code or ("s", width).
# --------------------------------------------------------------------------------------------
S = lambda n: ("s", n)

LAYOUTS = {
    "Example": [
        ("Id", "u32"), ("byteName", "u8"), ("shortName", "i16"), ("ushortName", "u16"),
        ("intName", "i32"), ("uintName", "u32"), ("floatName", "f32"),
        ("stringName", S(64)), ("arrayName", S(128)),
    ],
    "Sattribute": [
        ("id", S(16)), ("name", S(32)), ("type", "i32"), ("res", S(64)), ("zidan_id", S(64)),
        ("width", "i32"), ("height", "i32"), ("sight_distance", "f32"), ("attack_distance", "f32"),
        ("bullet_num", "i32"), ("attack_cd", "f32"), ("loading_time", "f32"), ("accuracy", "f32"),
        ("car_life", "i32"), ("car_damage", "i32"), ("default_dead_time", "f32"),
        ("long_dead_time", "f32"), ("move_speed", "f32"), ("hp_slider_show", "i32"),
        ("dead_tili", "i32"), ("dead_exp", "i32"), ("dead_model", S(64)),
        ("birth_ani_time", "f32"), ("atk_ani_time", "f32"), ("atk_ani_shoot_time", "f32"),
        ("reload_ani_time", "f32"), ("move_ani_time", "f32"), ("move_ani_move_dis", "f32"),
        ("shoot_sound", S(64)), ("is_shoot_sound_loop", "i32"), ("hit_sound", S(64)),
        ("dead_eff_sound", S(64)), ("shoot_eff", S(64)), ("hit_eff", S(64)), ("dead_eff", S(64)),
        ("state_hp_0", "i32"), ("state_eff_0", S(64)), ("state_hp_1", "i32"), ("state_eff_1", S(64)),
        ("model_attack_distance", "f32"), ("model_attack_angle", "f32"),
        ("kangxing_zidan", "i32"), ("kangxing_baozha", "i32"), ("kangxing_chuantou", "i32"),
    ],
    "SattributeScene": [
        ("id", S(64)), ("scene", S(128)), ("attr_id", S(16)), ("res", S(64)),
    ],
    "SBingZhong": [
        ("id", S(16)), ("soldier_type", S(16)), ("order", "i32"), ("quality", "i32"),
        ("unlocklv", "i32"), ("activate_suipian", "i32"), ("name", S(32)), ("num", "i32"),
        ("tili", "i32"), ("car_cd", "f32"), ("build_cd", "f32"), ("small_icon", S(32)),
        ("big_icon", S(32)), ("award_icon", S(32)), ("desc", S(128)), ("texing_desc", S(128)),
    ],
    "SZiDan": [
        ("id", S(16)), ("zidan_res", S(64)), ("bullet_flying_speed", "f32"), ("bomb_time", "f32"),
        ("zidan_radius", "f32"), ("type", S(32)), ("move_type", S(32)), ("next_id", S(16)),
        ("shoot_sound", S(64)), ("hit_sound", S(64)),
    ],
    "SBingZhonglv": [
        ("id", S(64)), ("bingzhong_id", S(16)), ("lv", "i32"), ("money", "i64"), ("suipian", "i32"),
        ("tili", "i32"), ("guanggao", "i32"), ("life", "i32"), ("damage", "i32"),
        ("yiliaoliang", "i32"), ("texture1", S(64)), ("skin_zidan_id", S(64)),
    ],
    "SJianZhulv": [
        ("id", S(64)), ("jianzhu_id", S(16)), ("lv", "i32"), ("life", "i32"), ("damage", "i32"),
        ("soldier_lv", "i32"), ("zaobingjiasu", "f32"), ("shabaojianshang", "f32"),
        ("fangkongpaocd", "f32"),
    ],
    "SJianZhu": [
        ("id", S(16)), ("name", S(32)), ("tili", "i32"),
    ],
    "SChapter": [
        ("index", "i32"), ("stage_num", "i32"), ("reward", S(128)), ("scene", S(128)),
        ("name", S(64)), ("desc", S(256)),
    ],
    "SStage": [
        ("id", S(16)), ("chapter", "i32"), ("stage", "i32"), ("section_num", "i32"),
        ("road_res", S(128)), ("paths_res", S(512)), ("reward", S(128)), ("name", S(32)),
        ("desc", S(256)),
    ],
    "SSection": [
        ("id", S(16)), ("chapter", "i32"), ("stage", "i32"), ("section", "i32"), ("wave", S(2048)),
    ],
}

# --------------------------------------------------------------------------------------------
# Resource paths (under src/Resources, without extension). Kept here so the rows stay consistent.
# --------------------------------------------------------------------------------------------
UNIT = "Test/prefabs/units/"        # unit prefabs (XTools.Clone(sdata.res))
ZIDAN = "Test/prefabs/zidan/"       # bullet and blast prefabs (SZiDanTable.zidan_res)
EFF = "Test/prefabs/effects/"       # effect prefabs (XTools.ClonePoolEff)
PATHS = "Test/prefabs/paths/"       # SWS path prefabs (stage paths_res)
ROADS = "Test/prefabs/roads/"       # stage road prefabs (stage road_res)
SCENE_PROPS = "Test/prefabs/scene/"  # props of SattributeScene rows
SND = "XSounds/game/"               # sounds (AudioClip)
ICON = "XUIs/icons/"                # troop icons (sprites)

# XFightObjectType codes as SattributeTable.type: the doc of XBaseObject.Shoot names
# 1 hero, 2 soldier, 3 car, 4 base; XMapFinder treats 5 as an event object. 6 is the egg
# building (not a soldier, so its hp comes from car_life and it has no level rows).
HERO, SOLDIER, CAR, BASE, EVENT, BUILD = 1, 2, 3, 4, 5, 6

# Bullet damage kinds (DecHp resistances) and move kinds (XBaseObject.Shoot switch).
ZIDAN_BULLET, ZIDAN_BLAST, ZIDAN_PIERCE = "子弹", "爆炸", "穿透"
MOVE_STRAIGHT, MOVE_HOMING, MOVE_MORTAR = "普通", "追踪", "投掷"

# --------------------------------------------------------------------------------------------
# SattributeData: every unit the game creates by id.
# --------------------------------------------------------------------------------------------
ATTR_DEFAULTS = dict(
    name="", type=SOLDIER, res="", zidan_id="", width=1, height=2,
    sight_distance=0.0, attack_distance=0.0, bullet_num=1, attack_cd=1.0, loading_time=1.0,
    accuracy=1.0, car_life=0, car_damage=0, default_dead_time=2.0, long_dead_time=0.0,
    move_speed=0.0, hp_slider_show=1, dead_tili=0, dead_exp=0, dead_model="",
    birth_ani_time=0.0, atk_ani_time=0.5, atk_ani_shoot_time=0.15, reload_ani_time=1.0,
    move_ani_time=1.0, move_ani_move_dis=2.0, shoot_sound="", is_shoot_sound_loop=0,
    hit_sound="", dead_eff_sound="", shoot_eff="", hit_eff="", dead_eff="",
    state_hp_0=0, state_eff_0="", state_hp_1=0, state_eff_1="",
    model_attack_distance=0.0, model_attack_angle=0.0,
    kangxing_zidan=0, kangxing_baozha=0, kangxing_chuantou=0,
)

ATTRIBUTES = [
    # The player's chicken (XMapMgr "p1"): hp and attack from car_life / car_damage, endless ammo.
    dict(id="p1", name="鸡哥", type=HERO, res=UNIT + "p1", zidan_id="zd_p1",
         sight_distance=9.0, attack_distance=6.0, bullet_num=10, attack_cd=0.4, loading_time=1.0,
         accuracy=1.0, car_life=300, car_damage=20, default_dead_time=2.0, move_speed=4.0,
         atk_ani_time=0.4, atk_ani_shoot_time=0.1, move_ani_time=1.0, move_ani_move_dis=2.0,
         shoot_sound=SND + "attack_chicken", hit_sound=SND + "ji_hit", dead_eff_sound=SND + "ji_die",
         shoot_eff=EFF + "fire_small", hit_eff=EFF + "hit_blood", dead_eff=EFF + "ji_die_big",
         state_hp_0=30, state_eff_0=EFF + "state_hurt", kangxing_chuantou=20),
    # The easter-egg chicken (XGame.DoCaiDan): stronger, homing shots.
    dict(id="p1_caidan", name="金鸡哥", type=HERO, res=UNIT + "p1_caidan", zidan_id="zd_p1_caidan",
         sight_distance=10.0, attack_distance=7.0, bullet_num=10, attack_cd=0.3, loading_time=1.0,
         accuracy=1.0, car_life=600, car_damage=40, default_dead_time=2.0, move_speed=5.0,
         atk_ani_time=0.3, atk_ani_shoot_time=0.08,
         shoot_sound=SND + "attack_chicken", hit_sound=SND + "ji_hit", dead_eff_sound=SND + "ji_die",
         shoot_eff=EFF + "fire_small", hit_eff=EFF + "hit_blood", dead_eff=EFF + "ji_die_big",
         state_hp_0=30, state_eff_0=EFF + "state_hurt", kangxing_chuantou=20),
    # The egg on its nest (XMapMgr "b1", five of them): level 0 until hatched, not a target.
    dict(id="b1", name="鸡蛋", type=BUILD, res=UNIT + "b1", car_life=100, car_damage=0,
         hp_slider_show=0, default_dead_time=1.0, hit_sound=SND + "ji_hit"),
    # The egg car (XMapMgr "bc1"): one hp per egg it carries; an enemy reaching its path's end
    # steals one. The prefab's eggs array needs at least car_life entries.
    dict(id="bc1", name="蛋车", type=CAR, res=UNIT + "bc1", car_life=5, car_damage=0,
         hp_slider_show=0, default_dead_time=2.0, hit_sound=SND + "car_hit",
         dead_eff_sound=SND + "boom_big", dead_eff=EFF + "boom_big"),
    # The enemy base (XMapMgr "bb1"): spawns the waves; destroyed when the last section is cleared.
    dict(id="bb1", name="狐狸窝", type=BASE, res=UNIT + "bb1", car_life=1000, car_damage=0,
         hp_slider_show=0, default_dead_time=3.0, hit_sound=SND + "car_hit",
         dead_eff_sound=SND + "boom_big", dead_eff=EFF + "boom_big"),
    # Hatched chickens (soldier_type "bs"): they stay on their egg (speed set to 0) as turrets.
    dict(id="bs1", name="步枪鸡", type=SOLDIER, res=UNIT + "bs1", zidan_id="zd_bs1",
         sight_distance=8.0, attack_distance=6.5, bullet_num=6, attack_cd=0.6, loading_time=1.5,
         accuracy=1.0, default_dead_time=2.0, move_speed=2.0, birth_ani_time=0.5,
         atk_ani_time=0.5, atk_ani_shoot_time=0.12, reload_ani_time=1.0,
         shoot_sound=SND + "shoot_rifle", hit_sound=SND + "ji_hit", dead_eff_sound=SND + "ji_die",
         shoot_eff=EFF + "fire_small", hit_eff=EFF + "hit_blood", dead_eff=EFF + "ji_die_small"),
    dict(id="bs2", name="炮弹鸡", type=SOLDIER, res=UNIT + "bs2", zidan_id="zd_bs2",
         sight_distance=9.0, attack_distance=7.0, bullet_num=3, attack_cd=1.5, loading_time=2.0,
         accuracy=1.0, default_dead_time=2.0, move_speed=2.0, birth_ani_time=0.5,
         atk_ani_time=0.8, atk_ani_shoot_time=0.3, reload_ani_time=1.0,
         shoot_sound=SND + "shoot_mortar", hit_sound=SND + "ji_hit", dead_eff_sound=SND + "ji_die",
         shoot_eff=EFF + "fire_big", hit_eff=EFF + "hit_blood", dead_eff=EFF + "ji_die_small"),
    # The mother nest: hatches up to three "s4" young (XMotherFightObjectAI); it does not shoot.
    dict(id="bs3", name="鸡妈妈", type=SOLDIER, res=UNIT + "bs3", zidan_id="zd_s4",
         sight_distance=0.0, attack_distance=0.0, bullet_num=1, attack_cd=1.0, loading_time=1.0,
         accuracy=1.0, default_dead_time=2.0, move_speed=0.0, birth_ani_time=0.5,
         hit_sound=SND + "ji_hit", dead_eff_sound=SND + "ji_die", hit_eff=EFF + "hit_blood",
         dead_eff=EFF + "ji_die_small"),
    # The mother's young: walk out on a little path, guard it, chase and peck with homing shots.
    dict(id="s4", name="小鸡", type=SOLDIER, res=UNIT + "s4", zidan_id="zd_s4",
         sight_distance=6.0, attack_distance=3.5, bullet_num=5, attack_cd=0.8, loading_time=1.0,
         accuracy=1.0, default_dead_time=1.5, move_speed=3.0, birth_ani_time=0.3,
         atk_ani_time=0.4, atk_ani_shoot_time=0.1, move_ani_time=0.5, move_ani_move_dis=1.0,
         shoot_sound=SND + "shoot_peck", hit_sound=SND + "ji_hit", dead_eff_sound=SND + "ji_die",
         hit_eff=EFF + "hit_blood", dead_eff=EFF + "ji_die_small"),
    # Enemies (the waves name them): they leave the base, walk a stage path to the car and steal
    # an egg; on the way they stop to shoot chickens in range. Killing one gives dead_tili fight
    # money and dead_exp.
    dict(id="e1", name="小狐狸", type=SOLDIER, res=UNIT + "e1", zidan_id="zd_e1",
         sight_distance=6.0, attack_distance=4.0, bullet_num=4, attack_cd=1.2, loading_time=2.0,
         accuracy=0.8, default_dead_time=2.0, move_speed=1.6, dead_tili=3, dead_exp=20,
         atk_ani_time=0.6, atk_ani_shoot_time=0.2, reload_ani_time=1.0,
         shoot_sound=SND + "shoot_pistol", hit_sound=SND + "fox_hit", dead_eff_sound=SND + "fox_die",
         shoot_eff=EFF + "fire_small", hit_eff=EFF + "hit_spark", dead_eff=EFF + "fox_die"),
    dict(id="e2", name="铁甲狐", type=SOLDIER, res=UNIT + "e2", zidan_id="zd_e2",
         sight_distance=6.0, attack_distance=4.5, bullet_num=3, attack_cd=1.5, loading_time=2.5,
         accuracy=0.8, default_dead_time=2.5, long_dead_time=3.0, move_speed=1.0, dead_tili=10,
         dead_exp=60, atk_ani_time=0.8, atk_ani_shoot_time=0.3, reload_ani_time=1.0,
         shoot_sound=SND + "shoot_heavy", hit_sound=SND + "armor_hit", dead_eff_sound=SND + "boom_small",
         shoot_eff=EFF + "fire_big", hit_eff=EFF + "hit_spark", dead_eff=EFF + "boom_small",
         state_hp_0=50, state_eff_0=EFF + "state_smoke", state_hp_1=20, state_eff_1=EFF + "state_fire",
         kangxing_zidan=30, kangxing_baozha=0, kangxing_chuantou=0),
    dict(id="e3", name="炮手狐", type=SOLDIER, res=UNIT + "e3", zidan_id="zd_e3",
         sight_distance=8.0, attack_distance=6.0, bullet_num=2, attack_cd=2.5, loading_time=3.0,
         accuracy=0.8, default_dead_time=2.0, move_speed=1.3, dead_tili=6, dead_exp=40,
         atk_ani_time=1.0, atk_ani_shoot_time=0.4, reload_ani_time=1.0,
         shoot_sound=SND + "shoot_mortar", hit_sound=SND + "fox_hit", dead_eff_sound=SND + "fox_die",
         shoot_eff=EFF + "fire_big", hit_eff=EFF + "hit_spark", dead_eff=EFF + "fox_die",
         kangxing_baozha=20),
]

# --------------------------------------------------------------------------------------------
# SZiDanData: bullets. move_type picks the flight (普通 straight, 追踪 homing, 投掷 mortar whose
# landing makes the next_id blast); type is the damage kind for resistances.
# --------------------------------------------------------------------------------------------
ZIDAN = [
    dict(id="zd_p1", zidan_res=ZIDAN + "zd_p1", bullet_flying_speed=20.0, bomb_time=0.0,
         zidan_radius=0.1, type=ZIDAN_BULLET, move_type=MOVE_STRAIGHT, next_id="",
         shoot_sound="", hit_sound=SND + "bullet_hit"),
    dict(id="zd_p1_caidan", zidan_res=ZIDAN + "zd_p1_caidan", bullet_flying_speed=18.0,
         bomb_time=0.0, zidan_radius=0.15, type=ZIDAN_BULLET, move_type=MOVE_HOMING, next_id="",
         shoot_sound="", hit_sound=SND + "bullet_hit"),
    dict(id="zd_bs1", zidan_res=ZIDAN + "zd_bs1", bullet_flying_speed=18.0, bomb_time=0.0,
         zidan_radius=0.1, type=ZIDAN_BULLET, move_type=MOVE_STRAIGHT, next_id="",
         shoot_sound="", hit_sound=SND + "bullet_hit"),
    # bs1's skin bullet from level 4 on (SBingZhonglv skin_zidan_id): it pierces.
    dict(id="zd_bs1_plus", zidan_res=ZIDAN + "zd_bs1_plus", bullet_flying_speed=22.0,
         bomb_time=0.0, zidan_radius=0.15, type=ZIDAN_PIERCE, move_type=MOVE_STRAIGHT, next_id="",
         shoot_sound="", hit_sound=SND + "bullet_hit"),
    dict(id="zd_bs2", zidan_res=ZIDAN + "zd_bs2", bullet_flying_speed=10.0, bomb_time=0.0,
         zidan_radius=0.2, type=ZIDAN_BLAST, move_type=MOVE_MORTAR, next_id="zd_bs2_boom",
         shoot_sound="", hit_sound=""),
    # The blast a mortar shell makes where it lands: a trigger of radius zidan_radius that lives
    # bomb_time seconds and hurts each enemy inside once.
    dict(id="zd_bs2_boom", zidan_res=ZIDAN + "zd_bs2_boom", bullet_flying_speed=0.0, bomb_time=0.3,
         zidan_radius=1.5, type=ZIDAN_BLAST, move_type="", next_id="",
         shoot_sound=SND + "boom_small", hit_sound=SND + "bullet_hit"),
    dict(id="zd_s4", zidan_res=ZIDAN + "zd_s4", bullet_flying_speed=12.0, bomb_time=0.0,
         zidan_radius=0.1, type=ZIDAN_BULLET, move_type=MOVE_HOMING, next_id="",
         shoot_sound="", hit_sound=SND + "bullet_hit"),
    dict(id="zd_e1", zidan_res=ZIDAN + "zd_e1", bullet_flying_speed=15.0, bomb_time=0.0,
         zidan_radius=0.1, type=ZIDAN_BULLET, move_type=MOVE_STRAIGHT, next_id="",
         shoot_sound="", hit_sound=SND + "bullet_hit"),
    dict(id="zd_e2", zidan_res=ZIDAN + "zd_e2", bullet_flying_speed=15.0, bomb_time=0.0,
         zidan_radius=0.15, type=ZIDAN_PIERCE, move_type=MOVE_STRAIGHT, next_id="",
         shoot_sound="", hit_sound=SND + "bullet_hit"),
    dict(id="zd_e3", zidan_res=ZIDAN + "zd_e3", bullet_flying_speed=9.0, bomb_time=0.0,
         zidan_radius=0.2, type=ZIDAN_BLAST, move_type=MOVE_MORTAR, next_id="zd_e3_boom",
         shoot_sound="", hit_sound=""),
    dict(id="zd_e3_boom", zidan_res=ZIDAN + "zd_e3_boom", bullet_flying_speed=0.0, bomb_time=0.3,
         zidan_radius=1.2, type=ZIDAN_BLAST, move_type="", next_id="",
         shoot_sound=SND + "boom_small", hit_sound=SND + "bullet_hit"),
]

# --------------------------------------------------------------------------------------------
# SBingZhongData: troop kinds. soldier_type "bs" are what an egg can hatch (GetAllBingZhong).
# tili is the fight money to hatch one.
# --------------------------------------------------------------------------------------------
BINGZHONG_DEFAULTS = dict(order=0, quality=1, unlocklv=1, activate_suipian=0, num=1, tili=10,
                          car_cd=0.0, build_cd=1.0, desc="", texing_desc="")
BINGZHONG = [
    dict(id="bs1", soldier_type="bs", order=1, quality=1, name="步枪鸡", tili=10, build_cd=1.0,
         desc="站在蛋上，连续射击附近的敌人。", texing_desc="4级起子弹可以穿透。"),
    dict(id="bs2", soldier_type="bs", order=2, quality=2, name="炮弹鸡", tili=10, build_cd=1.5,
         desc="向远处抛出炮弹，落地爆炸伤害一片。", texing_desc="范围伤害。"),
    dict(id="bs3", soldier_type="bs", order=3, quality=3, name="鸡妈妈", tili=10, build_cd=2.0,
         desc="不断孵出三只小鸡去追打敌人。", texing_desc="小鸡死后会再孵出来。"),
    dict(id="s4", soldier_type="little", order=4, quality=1, name="小鸡", tili=0, build_cd=0.0,
         desc="鸡妈妈孵出的小鸡。", texing_desc="守在巢边。"),
    dict(id="e1", soldier_type="enemy", order=11, quality=1, name="小狐狸", tili=0,
         desc="跑得快的小偷。", texing_desc=""),
    dict(id="e2", soldier_type="enemy", order=12, quality=2, name="铁甲狐", tili=0,
         desc="穿着铁甲，子弹伤害减少三成。", texing_desc="子弹抗性30%。"),
    dict(id="e3", soldier_type="enemy", order=13, quality=2, name="炮手狐", tili=0,
         desc="从远处丢炮弹。", texing_desc="范围伤害。"),
]
for _b in BINGZHONG:
    _b.setdefault("small_icon", ICON + _b["id"] + "_s")
    _b.setdefault("big_icon", ICON + _b["id"] + "_b")
    _b.setdefault("award_icon", ICON + _b["id"] + "_a")

# --------------------------------------------------------------------------------------------
# SBingZhonglvData: per-level life and damage of every soldier-type unit (id "<troop>_<lv>").
# tili is the fight money to reach that level in the fight (level 1 = hatching).
# --------------------------------------------------------------------------------------------
LEVEL_TILI = {1: 10, 2: 15, 3: 25, 4: 40, 5: 60}


def levels(troop, lives, damages, skins=None):
    rows = []
    for i, (life, dmg) in enumerate(zip(lives, damages)):
        lv = i + 1
        rows.append(dict(
            id="%s_%d" % (troop, lv), bingzhong_id=troop, lv=lv, money=100 * lv * lv,
            suipian=5 * lv, tili=LEVEL_TILI[lv] if troop.startswith("bs") else 0,
            guanggao=0, life=life, damage=dmg, yiliaoliang=0, texture1="",
            skin_zidan_id=(skins or {}).get(lv, "")))
    return rows


BINGZHONGLV = (
    levels("bs1", [120, 160, 210, 270, 340], [15, 20, 26, 34, 44], skins={4: "zd_bs1_plus", 5: "zd_bs1_plus"})
    + levels("bs2", [100, 130, 170, 220, 280], [30, 40, 52, 66, 84])
    + levels("bs3", [300, 380, 470, 570, 700], [0, 0, 0, 0, 0])
    + levels("s4", [60, 80, 105, 135, 170], [8, 11, 14, 18, 23])
    + levels("e1", [60, 90, 135], [4, 6, 9])
    + levels("e2", [300, 450, 650], [10, 14, 20])
    + levels("e3", [100, 150, 220], [15, 22, 32])
)

# --------------------------------------------------------------------------------------------
# SJianZhuData / SJianZhulvData: the egg building. tili = fight money to hatch it; per level the
# soldier level it holds (level 0 = not hatched yet).
# --------------------------------------------------------------------------------------------
JIANZHU = [
    dict(id="b1", name="鸡蛋", tili=10),
]
JIANZHULV = [
    dict(id="b1_%d" % lv, jianzhu_id="b1", lv=lv, life=100 + 20 * lv, damage=0, soldier_lv=lv,
         zaobingjiasu=0.05 * lv, shabaojianshang=0.02 * lv, fangkongpaocd=max(0.0, 10.0 - lv))
    for lv in range(0, 6)
]

# --------------------------------------------------------------------------------------------
# Chapters, stages, sections. Rewards: "kind,key,count,amount|..." with kind 金钱 (money) or
# 经验 (exp) and the amount in the 4th field (XPlayerController.actionAddReward).
# A wave group is "enemy id,level,delay seconds,path index" and groups are joined by "|"
# (XGame.RealStartPrivate passes the second field to LaterSpawnFightObj as the soldier level,
# one enemy per group); the path index points into the stage's paths_res list.
# --------------------------------------------------------------------------------------------
FIGHT_SCENE = "Fight"

CHAPTERS = [
    dict(index=1, stage_num=2, reward="金钱,money,1,500|经验,exp,1,200", scene=FIGHT_SCENE,
         name="第一章 护蛋行动", desc="狐狸们盯上了鸡窝，护送蛋车，守住每一颗蛋！"),
]

STAGES = [
    dict(id="1_1", chapter=1, stage=1, section_num=3, road_res=ROADS + "road_1_1",
         paths_res=PATHS + "sws_path_car_1," + PATHS + "sws_path_car_2",
         reward="金钱,money,1,100|经验,exp,1,50", name="第1关 初遇",
         desc="几只小狐狸来探路了。"),
    dict(id="1_2", chapter=1, stage=2, section_num=4, road_res=ROADS + "road_1_2",
         paths_res=PATHS + "sws_path_car_1," + PATHS + "sws_path_car_2," + PATHS + "sws_path_car_3",
         reward="金钱,money,1,200|经验,exp,1,100", name="第2关 铁甲来袭",
         desc="铁甲狐和炮手狐也来了。"),
]


def wave(*groups):
    # Whole seconds only: XGame parses the delay with float.Parse in the current culture.
    return "|".join("%s,%d,%d,%d" % (t, lv, delay, path) for t, lv, delay, path in groups)


SECTIONS = [
    # Stage 1-1: little foxes; the later waves bring a mortar fox and an armoured fox.
    dict(chapter=1, stage=1, section=1, wave=wave(
        ("e1", 1, 0, 0), ("e1", 1, 2, 1), ("e1", 1, 4, 0), ("e1", 1, 6, 1))),
    dict(chapter=1, stage=1, section=2, wave=wave(
        ("e1", 1, 0, 0), ("e1", 1, 2, 1), ("e1", 1, 3, 0), ("e3", 1, 4, 1), ("e1", 1, 5, 0),
        ("e1", 1, 7, 1))),
    dict(chapter=1, stage=1, section=3, wave=wave(
        ("e1", 2, 0, 0), ("e1", 2, 2, 1), ("e2", 1, 3, 0), ("e3", 1, 5, 1), ("e1", 2, 6, 0),
        ("e3", 1, 8, 1), ("e1", 2, 9, 0))),
    # Stage 1-2: three paths, stronger foxes.
    dict(chapter=1, stage=2, section=1, wave=wave(
        ("e1", 2, 0, 0), ("e1", 2, 2, 1), ("e1", 2, 3, 2), ("e1", 2, 5, 0), ("e1", 2, 6, 1))),
    dict(chapter=1, stage=2, section=2, wave=wave(
        ("e1", 2, 0, 2), ("e3", 2, 1, 0), ("e1", 2, 3, 1), ("e3", 2, 4, 2), ("e1", 2, 6, 0),
        ("e1", 2, 7, 1))),
    dict(chapter=1, stage=2, section=3, wave=wave(
        ("e2", 2, 0, 0), ("e1", 2, 2, 1), ("e1", 2, 3, 2), ("e2", 2, 5, 1), ("e1", 2, 6, 0),
        ("e1", 2, 8, 2))),
    dict(chapter=1, stage=2, section=4, wave=wave(
        ("e1", 3, 0, 0), ("e1", 3, 1, 1), ("e2", 2, 3, 2), ("e3", 2, 4, 0), ("e1", 3, 5, 1),
        ("e2", 2, 7, 0), ("e3", 2, 8, 2), ("e1", 3, 10, 1))),
]
for _s in SECTIONS:
    _s["id"] = "%d_%d_%d" % (_s["chapter"], _s["stage"], _s["section"])

# --------------------------------------------------------------------------------------------
# SattributeSceneData: scene props by "<scene>_<attr_id>" (XColliderObject.Create).
# --------------------------------------------------------------------------------------------
SCENE_ATTRS = [
    dict(scene=FIGHT_SCENE, attr_id="stone1", res=SCENE_PROPS + "stone1"),
    dict(scene=FIGHT_SCENE, attr_id="fence1", res=SCENE_PROPS + "fence1"),
]
for _a in SCENE_ATTRS:
    _a["id"] = _a["scene"] + "_" + _a["attr_id"]

# --------------------------------------------------------------------------------------------
# ExampleData: the template table (XStaticMgr.GetExample(int) logs a row).
# --------------------------------------------------------------------------------------------
EXAMPLES = [
    dict(Id=1, byteName=1, shortName=-1, ushortName=1, intName=100, uintName=1000, floatName=1.5,
         stringName="例子一", arrayName="1,2,3"),
    dict(Id=2, byteName=2, shortName=-2, ushortName=2, intName=200, uintName=2000, floatName=2.5,
         stringName="example two", arrayName="4,5,6"),
]

TABLES = [
    ("ExampleData", "Example", EXAMPLES, {}),
    ("SattributeData", "Sattribute", ATTRIBUTES, ATTR_DEFAULTS),
    ("SattributeSceneData", "SattributeScene", SCENE_ATTRS, {}),
    ("SBingZhongData", "SBingZhong", BINGZHONG, BINGZHONG_DEFAULTS),
    ("SZiDanData", "SZiDan", ZIDAN, {}),
    ("SBingZhonglvData", "SBingZhonglv", BINGZHONGLV, {}),
    ("SJianZhulvData", "SJianZhulv", JIANZHULV, {}),
    ("SJianZhuData", "SJianZhu", JIANZHU, {}),
    ("SChapterData", "SChapter", CHAPTERS, {}),
    ("SStageData", "SStage", STAGES, {}),
    ("SSectionData", "SSection", SECTIONS, {}),
]

NUM_CODES = {"u8": "<B", "i16": "<h", "u16": "<H", "i32": "<i", "u32": "<I", "i64": "<q", "f32": "<f"}


def pack_value(table, col, kind, value):
    if isinstance(kind, tuple):
        data = str(value).encode("utf-8")
        if len(data) > kind[1]:
            raise ValueError("%s.%s: %r is %d bytes, wider than %d" % (table, col, value, len(data), kind[1]))
        return data + b"\0" * (kind[1] - len(data))
    if kind == "f32":
        value = float(value)
    return struct.pack(NUM_CODES[kind], value)


def pack_table(table, layout, rows, defaults):
    out = [struct.pack("<i", len(rows))]
    for row in rows:
        unknown = set(row) - {c for c, _ in layout}
        if unknown:
            raise ValueError("%s: unknown columns %s" % (table, sorted(unknown)))
        for col, kind in layout:
            if col in row:
                value = row[col]
            elif col in defaults:
                value = defaults[col]
            else:
                raise ValueError("%s: row %r lacks column %s" % (table, row, col))
            out.append(pack_value(table, col, kind, value))
    return b"".join(out)


def main():
    os.makedirs(OUT_DIR, exist_ok=True)
    for file_name, layout_name, rows, defaults in TABLES:
        data = pack_table(file_name, LAYOUTS[layout_name], rows, defaults)
        path = os.path.join(OUT_DIR, file_name + ".bytes")
        with open(path, "wb") as f:
            f.write(data)
        print("%-22s %3d rows %7d bytes" % (file_name, len(rows), len(data)))


if __name__ == "__main__":
    main()
