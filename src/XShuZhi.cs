using UnityEngine;

// 数值公式
public class XShuZhi
{
	// 下一波每提前1秒给的钱
	const float k_next_wave_money_per_second = 0.5f;

	// 提前开启下一波的奖励, 剩余时间越多给得越多, 例: 剩40秒给20, 剩9秒给4
	public static long NextWaveMoney(int second_left)
	{
		if (second_left <= 0)
		{
			return 0;
		}
		return Mathf.FloorToInt(second_left * k_next_wave_money_per_second);
	}
}
