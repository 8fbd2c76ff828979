/*
 * Holds game-wide state and settings for the block game and wires the scene's inspector assets
 * into the static fields of the grid, block and effect classes during Awake. Persistent values
 * such as score, money, relive count and win statistics are properties over PlayerPrefs, so every
 * read and write goes straight to storage and an absent key reads as 0. Start then applies the
 * skin, begins the local login and reports analytics, in that order. Static helpers keep win/lose
 * history and recent battle scores in text files, pick random taunt lines and reset normal-mode
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine.UI;

public class Global : MonoBehaviour {

	public const string UMkey = "YOUR_UMENG_APP_KEY";
	public const string TDkey = "YOUR_TALKINGDATA_APP_ID";

	public const string ChannelId = "应用宝";
	public const string Version = "1.4.9";

    public GameObject GridPrefab;
    public Transform GridParent;    
    public GameObject BlockPrefab;
    public GameObject EffectPrefab;
    public GameObject ScroePrefab;
    public GameObject SharePrefab;
    public GameObject TagTextPrefab;
    public GameObject TipGridFormPrefab;
    public GameObject BombPrefab1;
    public GameObject BombPrefab2;
    public GameObject BombPrefab3;
    public Sprite[] BlockSprite;
    public Sprite[] ColorSprite;
    public Sprite[] EffectSprite;
    public Image shareSprite;
    
    /// <summary>
    /// Running score of the computer opponent, raised only through AddAIScore.
    /// </summary>
    public static int AIScore = 0;
    public static int MaxType=3;      // 最大类型方块
    public static int AIMaxType=3;      // 最大类型方块
    public static int Rank = 0;
    public static int Rate = 1;
    public static bool isGame = false;
    /// <summary>
    /// Guards waitLogin so only one login request is in flight; cleared inside the login callback.
    /// </summary>
    private static bool isWaitLogin = false;   
    public static int ShareCount = 0;
    public static int PopStarOneShot = 0;

    /// <summary>
    /// Both paths are built from Application.persistentDataPath when the class is first
    /// initialised; each file holds one entry per line.
    /// </summary>
    public static string WarRecordPath = Application.persistentDataPath + "/WarRecordData.txt";
    public static string WarScorePath = Application.persistentDataPath + "/WarScoreData.txt";

    static string[] JokeString = { "{1}分？呵呵，轻而易举！", "下，下回合，我一定能上{2}分的！嗯，加油！努力！","妈妈，这游戏欺负人，呜呜~~~~(>_<)~~~~",
    "诶呀，本宝宝又一不小心上了{1}分，O(∩_∩)O哈哈~","谁！还有谁！{1}分，哇哈哈！","{1}分，这么高，你咋不上天呢！","呼呼，才{1}分，都感觉身体被掏空了！"};

    static string[] JokeString2 = { "呦呦，厉害了我的哥!", "嘿嘿，SO EASY！", "呜，宝宝心里苦，但宝宝不说！", "哼哼，谁，还有谁！",
    "来，来呀，互相伤害呀！","天哪，我要把这游戏上交给国家！"};

    /// <summary>
    /// Stored under the PlayerPrefs key "Score", so every get reads storage and `Score += s`
    /// performs a read followed by a write.
    /// </summary>
    public static int Score
    {
        set
        {
            PlayerPrefs.SetInt("Score", value);
        }
        get
        {
            return PlayerPrefs.GetInt("Score");
        }
    }
    public static string ShareImageName { get; set; }

	/// <summary>
	/// Runs before Start, so the static prefabs, sprites and sizes set here are in place before
	/// Start and the login callback use them.
	/// </summary>
	void Awake()
	{
		Debug.Log ("LocalAccountID = " + Player.LocalAccountID);

		// 初始化头像列表
		PrefabManager.Init ();
		NameManager.Init ();
		SkinManager.Init ();

        Application.targetFrameRate = 30;

		// Copies exactly 8 entries, so BlockSprite, ColorSprite and EffectSprite must each hold at
		// least 8 sprites or this throws IndexOutOfRangeException.
		for (int i = 0; i < 8; i++) {
            Block.BlockSprites[i] = BlockSprite[i];
            Grid.ColorSprites[i] = ColorSprite[i];
            Effect.EffectSprites[i] = EffectSprite[i];
        }
        TagText.PREFAB = TagTextPrefab;     
        ScoreTag.PREFAB = ScroePrefab;
        Effect.PREFAB = EffectPrefab;
        Block.PREFAB = BlockPrefab;
        Grid.PREFAB = GridPrefab;
        Grid.Parent = GridParent;
        // Cell size is the prefab's rect size times its world scale, widened by 1.1 and shortened
        // by 0.85; blocks reuse the same size.
        Grid.W = GridPrefab.GetComponent<RectTransform>().sizeDelta.x * GridPrefab.transform.lossyScale.x * 1.1f;
        Grid.H = GridPrefab.GetComponent<RectTransform>().sizeDelta.y * GridPrefab.transform.lossyScale.y * 0.85f;
        Block.W = Grid.W;
        Block.H = Grid.H;
        Effect.Bomb1 = BombPrefab1;
        Effect.Bomb2 = BombPrefab2;
        Effect.Bomb3 = BombPrefab3;
        Grid.Reset(7);
        // A random name is assigned only on the first run, when no name has been stored yet.
        if (!PlayerPrefs.HasKey("PlayerName"))
        {
            PlayerName = NameManager.GetRandomName();
        }        
        LORVOTEC.Init();
	}

    /// <summary>
    /// Reads headicon.png from the data folder, turns each byte into one char of the query value
    /// and sends it as the headphoto parameter. After one second it requests route 18 for the same
    /// account, logging the error or success of each request.
    /// </summary>
    IEnumerator upANDdown()
    {
        byte[] bts = File.ReadAllBytes(Application.dataPath + "/headicon.png");
        string str = null;
        foreach (byte bt in bts)
        {
            str += (char)bt;
        }
        str = "http://203.0.113.10:8001/hex/?route=17&accountid=1&headphoto=" + str;
        Debug.Log(str);
        WWW www = new WWW(str);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("up ok");
        }
        yield return new WaitForSeconds(1);
        www = new WWW("http://203.0.113.10:8001/hex/?route=18&accountid=1");
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("down ok");
        }
    }

	/// <summary>
	/// Skin is applied before login starts; login is asynchronous, so the city list and BI report
	/// run without waiting for its result.
	/// </summary>
	void Start()
	{
		SkinManager.ChangeSkin(Player.LocalPlayer.skinType, false);
		waitLogin ();

		isGame = true;

        // 初始化城市列表
        CityManager.Init();
		// 上报报表数据
        LORVOTEC.ReportBI();
	}

    /// <summary>
    /// Starts a local login unless one is pending. The flag is cleared at the top of the callback,
    /// before the status is checked, so that status "-999" can call waitLogin again and retry.
    /// Status "0" loads the player data and then the address, "-14" shows an update prompt that
    /// quits the app when confirmed, and any other status is ignored.
    /// </summary>
    public static void waitLogin()
    {
        if (isWaitLogin)
        {
            return;
        }
        isWaitLogin = true;
        LoginManager.LoginLocal(delegate(DataArgs da)
        {
            isWaitLogin = false;
            if (da.status == "0")
            {
                LoginManager.GetLocalPlayerData(da);

                CityManager.GetAddress();
            }
            else if (da.status == "-14")
            {
                TipForm.Create().Set("你的版本太低了，更新了再来吧", delegate()
                {
                    Application.Quit();
                });
            }
            else if (da.status == "-999")
            {
                waitLogin();
            }
        });
    }

    /// <summary>
    /// Requests the IP lookup service and logs either the error or the response text.
    /// </summary>
    IEnumerator getIP()
    {
        WWW www = new WWW("http://ip.taobao.com/service/getIpInfo2.php?ip=myip");
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
        }

    }

	// 棋盘计分
	public static void AddScore(int s)
    {        
        Score += s;
        ScoreShow.Combo(1);
	}
    
	// 电脑端的分数
	public static void AddAIScore(int s)
	{
		// Catch-up bonus: when the player trails AidScore by more than LowerScore and the gain is
		// at least 12, the gain grows by half, using integer division. For example, 12 becomes 18
		// and 13 becomes 19; a gain of 11 is never boosted.
		if (AIAnimation.instance.PlayerScore < AIAnimation.instance.AidScore - AIAnimation.instance.LowerScore && s >= 12) {
			s += s / 2;
		}
		AIScore += s;
	}

    void OnDestroy()
    {
    }   

    /// <summary>
    /// 重置参数数据，通常用于返回普通模式初始化
    /// </summary>
    public static void Reset()
    {
        // Clears the persisted score and relive count, restores MaxType to 3 and the rubbish bin
        // to 3 uses with no pickups.
        Score = 0;
        MaxType = 3;
        ReliveCount = 0;
        RubbishBin.BinCount = 3;
        RubbishBin.GetTimes = 0;
        Grid.Refresh();
        // Plays a removal effect at each block's position for the first GetLength(0) blocks of
        // every plan, then refreshes the plan so new pieces replace them.
        foreach (var p in Plan.Plans)
        {
            for (int i = 0; i < p.node.GetLength(0); i++)
            {
                Effect.Create2(p.blocks[i].blockType,p.blocks[i].transform.position);                
            }
            p.Reflash();
        }
        PopStarOneShot = 0;
        ClearShareImage();
    }

    //gold sub
    public static bool MoneySub(int m)
    {        
        if (Money >= m)
        {
            Money -= m;
            return true;
        }
        return false;
    }

    public static int ReliveCount
    {
        set
        {
            PlayerPrefs.SetInt("ReliveCount", value);
        }
        get
        {
            return PlayerPrefs.GetInt("ReliveCount");
        }
    }

    public static int Money
    {
        set
        {
            PlayerPrefs.SetInt("Money", value);
        }
        get
        {
            return PlayerPrefs.GetInt("Money");
        }
    }

    public static int MaxScore
    {
        get
        {
            return PlayerPrefs.GetInt("MaxScore");
        }
        set
        {
            PlayerPrefs.SetInt("MaxScore", value);
        }
    }

    public static int MaxScore120
    {
        get
        {
            return PlayerPrefs.GetInt("MaxScore120");
        }
        set
        {
            PlayerPrefs.SetInt("MaxScore120", value);
        }
    }

    public static int WinCount
    {
        get
        {
            return PlayerPrefs.GetInt("WinCount");
        }
        set
        {
            PlayerPrefs.SetInt("WinCount", value);
        }
    }

    public static int CompeteCount
    {
        get
        {
            return PlayerPrefs.GetInt("CompeteCount");
        }
        set
        {
            PlayerPrefs.SetInt("CompeteCount", value);
        }
    }

    public static int SerialWin
    {
        get
        {
            return PlayerPrefs.GetInt("SerialWin");
        }
        set
        {
            PlayerPrefs.SetInt("SerialWin", value);
        }
    }

    public static int PopStar
    {
        get
        {
            return PlayerPrefs.GetInt("PopStar");
        }
        set
        {
            PlayerPrefs.SetInt("PopStar", value);
        }
    }

    /// <summary>
    /// Closes the Umeng event and TalkingData mission for the active mode; modes other than 1 and 2
    /// report nothing.
    /// </summary>
    void OnApplicationQuit()
    {
        if (GameControl.ModeType == 1)
        {
            Umeng.Analytics.EventEnd("Mode1");
            TDGAMission.OnCompleted("Mode1");
        }
        else if (GameControl.ModeType == 2)
        {
            Umeng.Analytics.EventEnd("Mode2");
            TDGAMission.OnCompleted("Mode2");
        }
    }

    /// <summary>
    /// In mode 1 the whole grid is saved on every call, so a session can be restored after the app
    /// loses focus.
    /// </summary>
    void OnApplicationFocus()
    {        
        if (GameControl.ModeType == 1) //普通模式退出保存所有游戏数据
        {
            Grid.SaveAll();
        }
    }
    public void 重新开始()
    {
        Reset();
    }

    /// <summary>
    /// Deletes the saved share image only if a non-empty name is set and the file exists; the name
    /// itself is kept.
    /// </summary>
    public static void ClearShareImage()
    {
        if (ShareImageName != null && ShareImageName.Length > 0 && File.Exists(ShareImageName))
            File.Delete(ShareImageName);
    }

    /// <summary>
    /// 玩家昵称
    /// </summary>
    public static string PlayerName
    {
        // A non-empty name is stored as the decimal code of each char, separated by spaces; for
        // example "Ab" is stored as "65 98". Null or empty values are stored unchanged.
        set
        {
            if (value != null && value.Length > 0)
            {
                string str = null;
                foreach (char ch in value)
                {
                    str = str + (int)ch + ' ';
                }
                PlayerPrefs.SetString("PlayerName", str.Trim());
            }
            else
                PlayerPrefs.SetString("PlayerName",value);
        }
        // Reverses the encoding by parsing each space-separated number back into a char, so "65
        // 98" reads as "Ab". An empty stored value is returned as it is.
        get
        {
            string str = null;           
            if (PlayerPrefs.GetString("PlayerName").Length > 0)
            {
                string[] sts = PlayerPrefs.GetString("PlayerName").Split(' ');
                foreach (string s in sts)
                {
                    str += (char)int.Parse(s);
                }
                return str;
            }
            return PlayerPrefs.GetString("PlayerName");
        }
    }

    public static void ClearWarRecord()
    {
        if (File.Exists(WarRecordPath))
        {
            File.Delete(WarRecordPath);
        }
    }

    /// <summary>
    /// Rewrites the whole file with the old lines plus one new entry: 1 appends "win", 2 appends
    /// "lose" and any other value appends "draw". The file is never trimmed, so it grows by one
    /// line per call.
    /// </summary>
    public static void SaveWarRecord(int r)
    {
        Queue<string> qs = new Queue<string>();

        if (File.Exists(WarRecordPath))
        {
            StreamReader sr = File.OpenText(WarRecordPath);
            string info;
            while ((info = sr.ReadLine()) != null)
            {
                qs.Enqueue(info);
            }
            sr.Close();
        }

        // r is checked for 1 and 2 only; every other value, including 0 and negatives, falls
        // through to "draw".
        if (r == 1)
        {
            qs.Enqueue("win");
        }
        else if (r == 2)
        {
            qs.Enqueue("lose");
        }
        else
        {
            qs.Enqueue("draw");
        }

        StreamWriter sw = File.CreateText(WarRecordPath);
        while (qs.Count > 0)
        {
            sw.WriteLine(qs.Dequeue());
        }
        sw.Close();
    }

    /// <summary>
    /// Returns the lines oldest first; the list is empty when the file does not exist.
    /// </summary>
    public static List<string> LoadWarRecord()
    {
        List<string> ls = new List<string>();

        if (File.Exists(WarRecordPath))
        {
            StreamReader sr = File.OpenText(WarRecordPath);
            string info;
            while ((info = sr.ReadLine()) != null)
            {
                ls.Add(info);
            }
            sr.Close();
        }

        return ls;
    }

    public static void ClearWarScore()
    {
        if (File.Exists(WarScorePath))
        {
            File.Delete(WarScorePath);
        }
    }

    /// <summary>
    /// Appends the score as text and keeps only the 10 most recent entries. For example, 10 stored
    /// scores plus a new one make 11, so the oldest is dropped.
    /// </summary>
    public static void SaveWarScore(int tempScore)
    {
        Queue<string> qs = new Queue<string>();

        if (File.Exists(WarScorePath))
        {
            StreamReader sr = File.OpenText(WarScorePath);
            string info;
            while ((info = sr.ReadLine()) != null)
            {
                qs.Enqueue(info);
            }
            sr.Close();
        }

        qs.Enqueue(tempScore.ToString());

        // Trimming runs before the rewrite, so the file on disk never holds more than 10 lines
        // after a save.
        while (qs.Count > 10)
        {
            qs.Dequeue();
        }
        

        StreamWriter sw = File.CreateText(WarScorePath);
        while (qs.Count > 0)
        {
            sw.WriteLine(qs.Dequeue());
        }
        sw.Close();
    }

    public static List<string> LoadWarScore()
    {
        List<string> ls = new List<string>();

        if (File.Exists(WarScorePath))
        {
            StreamReader sr = File.OpenText(WarScorePath);
            string info;
            while ((info = sr.ReadLine()) != null)
            {
                ls.Add(info);
            }
            sr.Close();
        }

        return ls;
    }

    public static string GetJokeString()
    {
        // Picks one line at random, with Range's upper bound exclusive, and fills {0} with an
        // empty string, {1} with "1" and {2} with "2".
        return string.Format(JokeString[UnityEngine.Random.Range(0, JokeString.Length)],string.Empty,"1","2");
    }

    public static string GetJokeString2()
    {
        // Random line with no arguments, so the chosen template must not contain format braces.
        return string.Format(JokeString2[UnityEngine.Random.Range(0, JokeString2.Length)]);
    }

    ///  <summary>
    ///  DateTime时间格式转换为Unix时间戳格式
    ///  </summary>
    public static int DT2UT(DateTime dateTime)
    {
        // The epoch takes the input's Kind, so the subtraction compares like with like. For
        // example, 1970-01-01 00:01:00 gives 60. Convert.ToInt32 rounds to the nearest second and
        // throws OverflowException outside the Int32 range.
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, dateTime.Kind);
        return Convert.ToInt32((dateTime - startTime).TotalSeconds);
    }
}
