// 广告显示状态
public enum AdShowState
{
	unShow,		// 不显示
	needShow,	// 等加载完成后显示
	onShow,		// 显示中
}
