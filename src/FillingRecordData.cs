//填充记录的数据
public class FillingRecordData{
	public string name;//part的名字
	public int colorIndex;//part的颜色index
}
