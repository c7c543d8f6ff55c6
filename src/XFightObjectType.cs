// 战斗对象类型 (对应属性表的type)
public enum XFightObjectType
{
	HERO = 1,	// 英雄
	SOLDIER = 2,	// 士兵
	CAR = 3,	// 汽车
	BASE = 4,	// 基地
}
