//1.包含-text描述文件 2.ar延展文件
public class ModelInfo{
	public string id;
	public string cnName;
	public int showIndex;
	public string packageId;
	//显示图
	public string showImgFileName;
	//qcarImg
	public string QCARImgFileName;
	//ar预制体
	public string ArPrefabFileName;
	//填充预制体
	public string fillingPrefabFileName;
	//qqar xml
	public string QCARXmlFileName;
	//qqar dat
	public string QCARDatFileName;
	//解锁类型
	public string unlockTpye;
}
