using System;

//文件数据
public class FileData{
	public string Name;// 名字
	public string HttpName;// name 名字
	public string Version;	//版本
}
