/*
 * Loads the game's tower, enemy, hero and tower-skill tables and a set of constant values from XML
 * text, and keeps one shared instance of them. For each table the text comes from a file on device
 * storage when it exists and is non-empty, and otherwise from a bundled Unity text resource. The
 * text is read through an XmlSerializer into a list, and the list is indexed into a dictionary by
 * a string key. The lookup methods rebuild those keys by string concatenation, so the key format
 * used in each loader and in its getter must stay identical.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

public class GameData
{


    /// <summary>
    /// Stays null until the first GetInstance call, which runs every loader in the constructor.
    /// </summary>
    static GameData instance;
 
	public IDictionary<string, TowerData> towerDic;
	public IDictionary<string, EnemyData> enemyDic;
    public IDictionary<string, HeroData> heroDic;
    public IDictionary<string, TowerSkill> towerSkillDic;
	
	public ConstantValue listValues;


	/// <summary>
	/// Each loader replaces its own dictionary or value, and none depends on another, so the order
	/// of these calls is free.
	/// </summary>
	public GameData()
	{
		LoadTowerData ();
		LoadEnemyData ();
        LoadHeroData();
        LoadTowerSkillData();
        LoadConstantValue();
	}

	public static GameData GetInstance()
	{
		if (instance == null)
			instance = new GameData();
		return instance;
	}

	public TowerData GetTowerData(Constant.TOWER_TYPE aType, int index) {
		// The key is the enum name followed by the index, for example TOWER_TYPE.ARCHER with index
		// 2 gives "ARCHER2". It must match the key that LoadTowerData builds; an unknown key makes
		// the dictionary indexer throw KeyNotFoundException.
		return towerDic[aType + ""+index];
	}

	/// <summary>
	/// With XmlResolver set to null, references in the XML to external resources are not fetched
	/// while parsing.
	/// </summary>
	static XmlReader CreateSafeReader(TextReader reader)
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.XmlResolver = null;
		return XmlReader.Create(reader, settings);
	}

	private void LoadEnemyData ()
	{
		string myData = string.Empty;
		// The device file takes precedence over the bundled resource, and an empty file counts as
		// missing, so the fallback resource is used.
		string path = "/sdcard/enemydata.txt";
		if (System.IO.File.Exists(path))
			myData = System.IO.File.ReadAllText(path);
		if (myData == string.Empty)
		{
			UnityEngine.TextAsset temp = (UnityEngine.TextAsset)UnityEngine.Resources.Load("Datas/enemydata", typeof(UnityEngine.TextAsset));
			if (temp != null) myData = temp.text;
		}
		XmlSerializer serializer = new XmlSerializer(typeof(List<EnemyData>));
			
		List <EnemyData> items;
		using (StringReader reader = new StringReader(myData)) {
			items = (List<EnemyData>)serializer.Deserialize(CreateSafeReader(reader));
		}

		enemyDic = new Dictionary<string, EnemyData> ();
		for(int i = 0; i < items.Count; i++) {
			// Dictionary.Add throws on a duplicate key, so each enemy type may appear only once in
			// the data.
			enemyDic.Add(items[i].type.ToString(), items[i]);
		}
		items = null;
	}

    private void LoadHeroData()
    {
        string myData = string.Empty;
        string path = "/sdcard/herodata.txt";
        if (System.IO.File.Exists(path))
            myData = System.IO.File.ReadAllText(path);
        if (myData == string.Empty)
        {
            UnityEngine.TextAsset temp = (UnityEngine.TextAsset)UnityEngine.Resources.Load("Datas/herodata", typeof(UnityEngine.TextAsset));
            if (temp != null) myData = temp.text;
        }
        XmlSerializer serializer = new XmlSerializer(typeof(List<HeroData>));
        List<HeroData> items;
        using (StringReader reader = new StringReader(myData))
        {
            items = (List<HeroData>)serializer.Deserialize(CreateSafeReader(reader));
        }
        heroDic = new Dictionary<string, HeroData>();
        for (int i = 0; i < items.Count; i++)
        {
            heroDic.Add(items[i].type.ToString(), items[i]);
        }
        items = null;
    }

	private void LoadTowerData ()
	{
		string myData = string.Empty;
		string path = "/sdcard/towerdata.txt";
		if (System.IO.File.Exists(path))
			myData = System.IO.File.ReadAllText(path);
		if (myData == string.Empty)
		{
			UnityEngine.TextAsset temp = (UnityEngine.TextAsset)UnityEngine.Resources.Load("Datas/towerdata", typeof(UnityEngine.TextAsset));
			if (temp != null) myData = temp.text;
		}
		XmlSerializer serializer = new XmlSerializer(typeof(List<TowerData>));

		List <TowerData> items;
		using (StringReader reader = new StringReader(myData)) {
			items = (List<TowerData>)serializer.Deserialize(CreateSafeReader(reader));
		}
		towerDic = new Dictionary<string, TowerData> ();
		for(int i = 0; i < items.Count; i++) {
			// The key is the type text followed by the level, the same form GetTowerData rebuilds,
			// so each type and level pair must be unique.
			towerDic.Add(items[i].type.ToString() + items[i].level, items[i]);
		}
		items = null;
	}


	private void LoadTowerSkillData ()
	{
		string myData = string.Empty;
		string path = "/sdcard/skilldata.txt";
		if (System.IO.File.Exists(path))
			myData = System.IO.File.ReadAllText(path);
		if (myData == string.Empty)
		{
			UnityEngine.TextAsset temp = (UnityEngine.TextAsset)UnityEngine.Resources.Load("Datas/skilldata", typeof(UnityEngine.TextAsset));
			if (temp != null) myData = temp.text;
		}
		XmlSerializer serializer = new XmlSerializer(typeof(List<TowerSkill>));

		List <TowerSkill> items;
		using (StringReader reader = new StringReader(myData)) {
			items = (List<TowerSkill>)serializer.Deserialize(CreateSafeReader(reader));
		}
		towerSkillDic = new Dictionary<string, TowerSkill> ();
		for(int i = 0; i < items.Count; i++) {
			// The key is the skill type followed by its index. GetTowerSkillData looks up entries
			// with this format.
			towerSkillDic.Add(items[i].type.ToString() + items[i].index, items[i]);
		}
		items = null;
	}

    public static TowerSkill GetTowerSkillData(Constant.TOWER_SKILL type, int index)
    {
        // Because this goes through GetInstance, it also builds and loads all the data on the
        // first call.
        return GetInstance().towerSkillDic[type + "" + index];
    }

    private void LoadConstantValue()
    {
        string myData = string.Empty;
		string path = "/sdcard/otherdata.txt";
		if (System.IO.File.Exists(path))
			myData = System.IO.File.ReadAllText(path);
		if (myData == string.Empty)
		{
			UnityEngine.TextAsset temp = (UnityEngine.TextAsset)UnityEngine.Resources.Load("Datas/otherdata", typeof(UnityEngine.TextAsset));
			if (temp != null) myData = temp.text;
		}
        // Unlike the list loaders, empty text gives a default ConstantValue here instead of being
        // passed to the deserializer.
        if (myData != string.Empty)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ConstantValue));

            using (StringReader reader = new StringReader(myData))
            {
                listValues = (ConstantValue)serializer.Deserialize(CreateSafeReader(reader));
            }
        }
        else
        {
            listValues = new ConstantValue();
        }
    }
}
