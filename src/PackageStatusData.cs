//package 的状态数据
public class PackageStatusData{
	public bool isNew;
	public bool isLock;
}
