/*
 * Exports scene layouts and tool placements from the Unity hierarchy into text files. A
 * ConvertData subclass maps element names to indexes, walks the children of a root transform, and
 * turns each object whose name it knows into one record ending in '|'. SaveSceneData and
 * SaveToolData run that in Awake and hand the text to WriteFile, which replaces the target file.
 */
using UnityEngine;

using System.Collections.Generic;

public abstract class ConvertData {    
    
    /// <summary>
    /// Maps each element name to its position in the set given to the constructor; GetIndexFromName
    /// reads it.
    /// </summary>
    protected Dictionary<string, int> m_dictConstruct;
    protected int m_iMaxConstructNum;

    public ConvertData(string[] elemSet) {
        InitDictionary(elemSet);
    }

    private void InitDictionary(string[] elemSet) {
        m_dictConstruct = new Dictionary<string, int>();
        // A null set leaves the dictionary empty and the count at 0, so every later lookup returns
        // -1.
        if (elemSet == null) {
            Debug.Log("elemseet is null");
            return;
        }
        m_iMaxConstructNum = elemSet.Length;
        for (int i = 0; i < m_iMaxConstructNum; ++i) {
            // Dictionary.Add throws on a repeated name, so the set must hold unique names.
            m_dictConstruct.Add(elemSet[i], i);
        }
    }

    // Look up the index of an element by its name.
    protected virtual int GetIndexFromName(string name) {
        // Instantiated copies carry a seven-character '(Clone)' suffix, so 'Tree(Clone)' is looked
        // up as 'Tree'.
        if (name.EndsWith("(Clone)")) {
            name = name.Substring(0, name.Length - 7);
        }
        if (m_dictConstruct.ContainsKey(name)) {
            return m_dictConstruct[name];
        }
        Debug.Log("don't find the index of " + name);
        // -1 marks an unknown name; every caller skips such objects.
        return -1;
    }

    public abstract string GetData(Transform parent);

    public abstract string GetFilePath(string fileName);

    /// <summary>
    /// Keeps three decimals and rounds on the fourth: 1.23456 gives j=234, fourth digit 5 rounds
    /// up, result 1.235; -1.23456 gives -1.235 the same way.
    /// </summary>
    public static float FormatFloat(float d) {

        // Casting truncates toward zero, so for negative input i, j and k all keep the minus sign.
        // A carry can roll over: 0.9999 gives j=999 and a fourth digit above 5, so the result
        // rounds up to 1.0.
        int i = (int)d;
        int j = (int)((d - i) * 1000);
        int k = (int)((d - i) * 10000) %10;
        int l = k>=5 ? 1 : (k<=-5 ? -1 : 0);
        k = l;
        return (i + ((float)(j + k) / 1000));
    }
}

/// <summary>
/// 转换为scenedata文本
/// </summary>
public class ConvertSceneData : ConvertData {

    public ConvertSceneData(string[] elemSet) : base(elemSet) { }
    
    public override string GetData(Transform parent) {
        string[] nameArr = parent.name.Split('_');
        // The scene type is the integer before the first '_' in the root's name. City and forest
        // each have their own layout, desert shares the forest layout, and any other value,
        // glacier included, uses the city layout.
        EuSceneType euSceneType =(EuSceneType)ConvertType.ToInt(nameArr[0]);
        switch (euSceneType) {
            case EuSceneType.eu_scene_city: //city
                return GetCitySceneData(parent);
            case EuSceneType.eu_scene_forest:
                return GetForestSceneData(parent);
            case EuSceneType.eu_scene_desert:
                return GetEgyptSceneData(parent);
            default:
                return GetGlacierSceneData(parent);

        }
    }

    /// <summary>
    /// Two levels: each child is a section named by an integer, and that section's children are the
    /// objects. Each record has eleven fields: section id, element index, position, Euler angles
    /// and local scale, with a space before the last field and '|' after it.
    /// </summary>
    protected string GetForestSceneData(Transform parent) {
        int num;
        string str;

        string str0 = string.Empty;
        int iSectionId = 0;
        foreach (Transform sectionTransform in parent.GetComponentInChildren<Transform>()) {
            iSectionId = ConvertType.ToInt(sectionTransform.name);
            foreach (Transform tra in sectionTransform.GetComponentInChildren<Transform>()) {
                num = GetIndexFromName(tra.name);
                if (num == -1) {
                    continue;
                }
                str = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}, {10}|",
                    iSectionId, num,
                    FormatFloat(tra.position.x), FormatFloat(tra.position.y), FormatFloat(tra.position.z),
                    FormatFloat(tra.eulerAngles.x), FormatFloat(tra.eulerAngles.y), FormatFloat(tra.eulerAngles.z),
                    FormatFloat(tra.localScale.x), FormatFloat(tra.localScale.y), FormatFloat(tra.localScale.z));
                str0 += str;               
            }
        }
        return str0;
    }

    private string GetEgyptSceneData(Transform parent) {
        return GetForestSceneData(parent);
    }

    private string GetGlacierSceneData(Transform parent) {
        return GetCitySceneData(parent);
    }

    /// <summary>
    /// One level: every direct child is an object, written as ten fields without a section id.
    /// </summary>
    private string GetCitySceneData(Transform parent) {
        int num;
        string str;

        string str0 = string.Empty;
        foreach (Transform tra in parent.GetComponentInChildren<Transform>()) {
            num = GetIndexFromName(tra.name);
            if (num == -1) {
                continue;
            }
            str = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}|", 
                num, 
                FormatFloat(tra.position.x), FormatFloat(tra.position.y), FormatFloat(tra.position.z),
                FormatFloat(tra.eulerAngles.x), FormatFloat(tra.eulerAngles.y), FormatFloat(tra.eulerAngles.z),
                FormatFloat(tra.localScale.x), FormatFloat(tra.localScale.y), FormatFloat(tra.localScale.z));
            str0 += str;
        }      
        return str0;
    }

    /// <summary>
    /// Works like the forest layout, but the start and end markers are skipped and a section's id
    /// is the part of its name before '_', so a section named 3_x gives 3.
    /// </summary>
    public string GetObstacleData(Transform parent) {
        int num;
        string str;        

        string str0 = string.Empty;
        int iSectionId = 0;
        foreach (Transform sectionTransform in parent.GetComponentInChildren<Transform>()) {
            switch (sectionTransform.name) {
                case "StartPlatform":
                case "EndLine":
                case "EndPool(Clone)":
                    continue;
            }
            string[] strTemp = sectionTransform.name.Split('_');
            iSectionId = ConvertType.ToInt(strTemp[0]);
            foreach (Transform tra in sectionTransform.GetComponentInChildren<Transform>()) {
                num = GetIndexFromName(tra.name);
                if (num == -1) {
                    continue;
                }
                str = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}, {10}|", 
                    iSectionId, num, 
                    FormatFloat(tra.position.x), FormatFloat(tra.position.y), FormatFloat(tra.position.z),
                    FormatFloat(tra.eulerAngles.x), FormatFloat(tra.eulerAngles.y), FormatFloat(tra.eulerAngles.z),
                    FormatFloat(tra.localScale.x), FormatFloat(tra.localScale.y), FormatFloat(tra.localScale.z));
                str0 += str;
            }
        }       
        return str0;
    }

    /// <summary>
    /// The path is relative to the working directory, under the project's Resources data folder.
    /// </summary>
    public override string GetFilePath(string fileName) {
        return string.Format("./Assets/Resources/Data/SceneData/{0}.txt", fileName);
    }

    public string GetObstacleFilePath(string name) {
        return string.Format("./Assets/Resources/Data/SceneData/Obstacle{0}.txt", name);
    }
}

/// <summary>
/// 转换为tooldata文本，闪现道具的数据
/// </summary>
public class ConvertToolData : ConvertData {
    public ConvertToolData(string[] elemSet) : base(elemSet){ }

    /// <summary>
    /// Each child name is read as sceneId_propId_a_b and needs at least four parts. The written
    /// prop id is the index of the child's shared material name, not the second name part, and a
    /// material that is not in the set drops the record. The third and fourth parts are copied as
    /// text.
    /// </summary>
    public override string GetData(Transform parent) {
        int index;
        string str;

        string str0 = string.Empty;
        foreach (Transform tra in parent.GetComponentInChildren<Transform>()) {
            string[] strArr = tra.name.Split('_');
            int sceneId = ConvertType.ToInt(strArr[0]);
            int propId = ConvertType.ToInt(strArr[1]);
            index = GetIndexFromName(tra.gameObject.renderer.sharedMaterial.name);
            if (propId != index) {
                propId = index;
            }
            
            if (propId == -1) {
                continue;
            }
            str = string.Format("{0},{1},{2},{3}|", sceneId, propId, strArr[2], strArr[3]);
            str0 = str0 + str;
        }        
        return str0;
    }

    public override string GetFilePath(string fileName) {
        return string.Format("./Assets/Resources/Data/ToolData/{0}.txt", fileName);
    }
}

/// <summary>
/// 保存SceneData
/// </summary>
public class SaveSceneData : MonoBehaviour {

	/// <summary>
	/// A name carrying the 'Data/SceneData/' prefix is trimmed, so 'Data/SceneData/2_1' becomes
	/// '2_1'. The rename comes first because both the scene type and the file name are read from
	/// it.
	/// </summary>
	void Awake () {
        string objName = transform.name;
        string prefix = "Data/SceneData/";
        if (objName.StartsWith(prefix)) {
            transform.name = objName.Substring(prefix.Length);
        }

        string[] strNameArr = transform.name.Split('_');
        EuSceneType type = (EuSceneType)ConvertType.ToInt(strNameArr[0]);

        ConvertSceneData data = new ConvertSceneData(SceneMgr.GetSceneElem(type));
        // Writes in Awake, so the file is regenerated each time this object is loaded.
        WriteFile.StoreData(data.GetFilePath(transform.name), data.GetData(transform));
	}
}

/// <summary>
/// 保存ToolData
/// </summary>
public class SaveToolData : MonoBehaviour {

	void Awake () {
        // Uses the tool material names as the element set and the object's name as the file name.
        ConvertToolData data = new ConvertToolData(CommonData.arrToolMaterial);
        WriteFile.StoreData(data.GetFilePath(transform.name), data.GetData(transform));
	}
}

public class WriteFile {
#region 生成文件
    /// <summary>
    /// Writes the text to the file, replacing what it held.
    /// </summary>
    public static void StoreData(string fileName, string content) {
        System.IO.File.WriteAllText(fileName, content);
    }
#endregion 生成文件
}
