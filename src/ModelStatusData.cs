//model 的状态数据
public class ModelStatusData{
	public bool isNew;
	public bool isLock;
}
