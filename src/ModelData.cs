/*
 * Persists one model's fill colors: the constructor derives per-id file paths in the local folder
 * and loads the part-color list from XML, and SaveColor writes it back.
 */
using System.Collections.Generic;

//填色内容保存数据
public class ModelData{
	public string id;
	
	string saveImgPath;
	string recordName;
	string statusDataPath;

	public List<FillPartColorData> colorRecordDictionary;

	ModelData(string keyId){
		id=keyId;
		saveImgPath = PathConfig.localFilePath+"ImgTemp_"+id+".xml";
		recordName = PathConfig.localFilePath+"FillingTemp_"+id+".xml";
		statusDataPath = PathConfig.localFilePath+"statusTemp_"+id+".xml";

		colorRecordDictionary = XmlUtil.ReadXml<List<FillPartColorData>>(recordName);
		// When the read returns null, an empty list takes its place so callers can add records.
		if(colorRecordDictionary==null){
			colorRecordDictionary = new List<FillPartColorData>();
		}
		
	}

	public class FillPartColorData {
		public string partName;
		public string colorID;
	}


	public void SaveColor(){
		XmlUtil.writeXml(colorRecordDictionary,recordName);
	}

	public void saveStatusData(){
	}
	
}
