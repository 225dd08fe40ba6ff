/*
 * Lazily created singleton that holds the package, file and model catalogues and the per-model and
 * per-package status. Status getters look in a memory cache first, then read an XML file under
 * PathConfig.localFilePath named by id. If neither exists, they create a default and write it out
 * through the matching setter. packageModelDictionary groups models by packageId once, on first
 * access. The completeness checks compare a model's six file names with UndownloadFile. Filling
 * records are stored as lists of name and colour index pairs and handed out as dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DataManager : MonoBehaviour {

    static DataManager _instance;
    public static DataManager instance
    {
        get
        {
            // Created on first access on a new GameObject kept across scene loads; a DataManager
            // added to the scene any other way is never stored in _instance.
            if (_instance == null)
            {
                GameObject obj = new GameObject("DataManager");
                _instance = obj.AddComponent<DataManager>();
                DontDestroyOnLoad(obj);
            }
            return _instance;
        }
    }

    public Dictionary<string, PackageInfo> packageDictionary = new Dictionary<string, PackageInfo>();
    public Dictionary<string, FileData> baseFileDictionary = new Dictionary<string, FileData>();
    public Dictionary<string, FileData> fileDictionary = new Dictionary<string, FileData>();
    public Dictionary<string, ModelInfo> modelDictionary = new Dictionary<string, ModelInfo>();
    private Dictionary<string, ModelStatusData> _ModelStatusDictionary = new Dictionary<string, ModelStatusData>();
    private Dictionary<string, PackageStatusData> _packageStatusDictionary = new Dictionary<string, PackageStatusData>();


    private List<string> _UndownloadFile;
    public List<string> UndownloadFile
    {
        get
        {
            // Created on first read, so UndownloadFile is never null through this property.
            if (_UndownloadFile == null)
                _UndownloadFile = new List<string>();
            return _UndownloadFile;
        }
        set
        {
            _UndownloadFile = value;
        }
    }

    private Dictionary<string, List<ModelInfo>> _packageModelDictionary;
    public Dictionary<string, List<ModelInfo>> packageModelDictionary
    {
        get
        {
            // Built once from modelDictionary as it is at first access; models added later are not
            // grouped, and an access made before the catalogue is filled leaves this empty.
            if (_packageModelDictionary == null)
            {
                _packageModelDictionary = new Dictionary<string, List<ModelInfo>>();
                foreach (ModelInfo data in modelDictionary.Values)
                {
                    List<ModelInfo> list;
                    if (_packageModelDictionary.ContainsKey(data.packageId))
                    {
                        list = _packageModelDictionary[data.packageId];
                    }
                    else
                    {
                        list = new List<ModelInfo>();
                        _packageModelDictionary.Add(data.packageId, list);
                    }
                    list.Add(data);
                }
            }
            return _packageModelDictionary;
        }
    }

    public ModelStatusData getModelStatusData(string modelId)
    {
        ModelStatusData result;
        if (!_ModelStatusDictionary.TryGetValue(modelId, out result))
        {
            result = XmlUtil.ReadXml<ModelStatusData>(PathConfig.localFilePath + "ModelStatusData_" + modelId + ".xml");
            if (result == null)
            {
                result = new ModelStatusData();
                // A new model is locked unless its unlockTpye is "0"; an id missing from
                // modelDictionary throws here.
                result.isLock = modelDictionary[modelId].unlockTpye != "0";
                result.isNew = false;
                // The setter both caches the default and writes its XML, so the next call is
                // served from memory.
                setModelStatusData(modelId, result);
            }
            else
            {
                _ModelStatusDictionary.Add(modelId, result);
            }
        }
       
        return result;
    }
    public void setModelStatusData(string id, ModelStatusData data)
    {
        _ModelStatusDictionary[id] = data;
        // Each call rewrites the model's XML file, even when the data is unchanged.
        XmlUtil.writeXml(data, PathConfig.localFilePath + "ModelStatusData_" + id + ".xml");
    }

    public PackageStatusData getPackageStatusData(string packageId)
    {
        PackageStatusData result;
        if (!_packageStatusDictionary.TryGetValue(packageId, out result))
        {
            result = XmlUtil.ReadXml<PackageStatusData>(PathConfig.localFilePath + "PackageStatusData_" + packageId + ".xml");
            if (result == null)
            {
                result = new PackageStatusData();
                // An absent package status is written out immediately as a default-constructed
                // PackageStatusData.
                setPackageStatusData(packageId, result);
            }
            else
            {
                _packageStatusDictionary.Add(packageId, result);
            }
        }
        return result;
    }
    public void setPackageStatusData(string id,  PackageStatusData data)
    {
        _packageStatusDictionary[id] = data;
        XmlUtil.writeXml(data, PathConfig.localFilePath + "PackageStatusData_" + id + ".xml");
    }

    public bool isPackageComplete(string id)
    {
        // An empty pending list means everything is downloaded; otherwise an unknown package id
        // throws on the lookup below.
        if (UndownloadFile.Count == 0)
            return true;
        foreach (ModelInfo mi in packageModelDictionary[id])
        {
            if (!isModelFileComplete(mi.id))
            {
                return false;
            }
        }
        return true;
    }

    public bool isModelFileComplete(string id)
    {
        if (UndownloadFile.Count == 0)
            return true;
        ModelInfo mi = modelDictionary[id];
        // A model is incomplete while any one of its six file names is still in the pending list.
        if (UndownloadFile.Contains(mi.showImgFileName) ||
            UndownloadFile.Contains(mi.ArPrefabFileName) ||
            UndownloadFile.Contains(mi.fillingPrefabFileName) ||
            UndownloadFile.Contains(mi.QCARXmlFileName) ||
            UndownloadFile.Contains(mi.QCARDatFileName) ||
            UndownloadFile.Contains(mi.QCARImgFileName))
        {
            return false;
        }
        
        return true;
    }

    public Dictionary<string, int> getModelFillingRecord(string modelId)
    {
        List<FillingRecordData> list = XmlUtil.ReadXml<List<FillingRecordData>>(PathConfig.localFilePath + "FillingRecordData_" + modelId + ".xml");
        Dictionary<string, int> fillingRecordDictionary;
        if (list != null)
        {
            fillingRecordDictionary = new Dictionary<string, int>();
            foreach (FillingRecordData frd in list)
            {
                // Add throws if the stored list holds the same name twice.
                fillingRecordDictionary.Add(frd.name, frd.colorIndex);
            }
            // The records just read are written back at once through the setter.
            setModelFillingRecord(modelId, fillingRecordDictionary);
        }
        else
        {
            fillingRecordDictionary = new Dictionary<string, int>();
        }
        return fillingRecordDictionary;
    }

    public void setModelFillingRecord(string modelId, Dictionary<string,int> fillingRecordDictionary)
    {
        List<FillingRecordData> list = new List<FillingRecordData>();
        foreach(string name in fillingRecordDictionary.Keys)
        {
            FillingRecordData frd = new FillingRecordData();
            frd.name = name;
            frd.colorIndex = fillingRecordDictionary[name];
            list.Add(frd);
        }
        // An empty record writes nothing, so a previously saved file is left in place.
        if(list.Count > 0)
            XmlUtil.writeXml(list, PathConfig.localFilePath + "FillingRecordData_" + modelId + ".xml");
    }
}
