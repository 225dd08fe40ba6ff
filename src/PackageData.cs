//package 存储数据  选择了那个package
public class PackageData{
	public int Id;
	public bool isNew;
}
