//1.包含-text描述文件 2.ar延展文件
public class PackageInfo{
	public string id;
	public string packageName;
	public string fileName;//图
}
