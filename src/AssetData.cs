/// <summary>
/// Asset数据
/// </summary>
public class AssetData
{
    public string AssetName;    //不带后缀名
    public string[] DependAssetName;   //不带后缀名
}
