// 广告加载状态
public enum AdLoadState
{
	unload,		// 未加载
	loading,	// 加载中
	loaded,		// 已加载
}
