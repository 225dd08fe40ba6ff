/// <summary>
/// Plain record of a color button's id, display index and image path.
/// </summary>
public class ColorBtnInfo{
	public string id;
	public string showIndex;
	public string imgPath;
}
