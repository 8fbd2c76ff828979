/*
 * Holds a player's profile and game counters, and keeps the one static LocalPlayer instance
 * persistent on the device. Every paired property checks whether it is called on LocalPlayer: if
 * so it reads and writes PlayerPrefs (or Global.PlayerName for the nickname), otherwise it uses
 * the matching underscore field, so other Player objects act as plain data. Server calls through
 * DataManager write their results back through these properties, and so into PlayerPrefs; they
 * spend gold, edit the profile and check the ad count. The head image is loaded by a coroutine
 * that sets headImage and clears waitHeadRefresh when it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Player
{
    /// <summary>
    /// Most underscore fields back the properties below and are read only when the instance is not
    /// LocalPlayer. _logintype, _accountid, _headimg, _status, _route, _xpos and _ypos have no
    /// property and are plain data.
    /// </summary>
    public Player.LoginType _logintype;
    public string _nickname = string.Empty;
    public Player.GenderType _gender;
    public string _accountid;
    public string _headimg;
    public string _city;
    public string _userid;
    public int _score;
    public int _popstar;
    public int _timescore;
    public int _gold;
    public int _age;
    public int _wincount;
    public int _status;
    public int _scorerank;
    public int _wincountrank;
    /// <summary>
    /// _skinlist and _selectskin start at 1, the same default the PlayerPrefs getters use. A fresh
    /// player of either kind therefore has selectskin 1, which skinType maps to skin 0.
    /// </summary>
    public int _skinlist = 1;
    public int _selectskin = 1;
    public int _route;
    public int _picsharecount;
    public int _recordScore;
    public int _videocount;
    public float _xpos;

    public float _ypos;
    /// <summary>
    /// Unprefixed fields are plain data with no PlayerPrefs routing, even on LocalPlayer; headimg
    /// is the one the head image loader reads.
    /// </summary>
    public Player.LoginType logintype;
    public string accountid;
    public string headimg;
    public int status;
    public int route;
    public float xpos;
    public float ypos;

    /// <summary>
    /// Every property compares references against this instance, so assigning a different object
    /// here changes which Player is persisted to PlayerPrefs.
    /// </summary>
    public static Player LocalPlayer = new Player();

    public int score
    {
        get
        {
            // Local player reads go to PlayerPrefs, where a key never written returns 0; other
            // instances use the backing field.
            if (this != Player.LocalPlayer)
            {
                return this._score;
            }
            return PlayerPrefs.GetInt("score");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._score = value;
            }
            else
            {
                PlayerPrefs.SetInt("score", value);
            }
        }
    }

    public int popstar
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._popstar;
            }
            return PlayerPrefs.GetInt("popstar");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._popstar = value;
            }
            else
            {
                PlayerPrefs.SetInt("popstar", value);
            }
        }
    }

    public int selectskin
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._selectskin;
            }
            // Defaults to 1 when the key was never written, matching the field initializer.
            return PlayerPrefs.GetInt("selectskin", 1);
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._selectskin = value;
            }
            else
            {
                PlayerPrefs.SetInt("selectskin", value);
            }
        }
    }

    public int age
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._age;
            }
            return PlayerPrefs.GetInt("age");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._age = value;
            }
            else
            {
                PlayerPrefs.SetInt("age", value);
            }
        }
    }

    public string nickname
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._nickname;
            }
            // Unlike the other properties, the local nickname lives in Global.PlayerName rather
            // than PlayerPrefs.
            return Global.PlayerName;
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._nickname = value;
            }
            else
            {
                Global.PlayerName = value;
            }
        }
    }

    public Player.GenderType gender
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._gender;
            }
            // Stored as the enum's int value; an unwritten key gives 0, which is GenderType.无.
            return (Player.GenderType)PlayerPrefs.GetInt("gender");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._gender = value;
            }
            else
            {
                PlayerPrefs.SetInt("gender", (int)value);
            }
        }
    }

    public string userid
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._userid;
            }
            return PlayerPrefs.GetString("userid");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._userid = value;
            }
            else
            {
                PlayerPrefs.SetString("userid", value);
            }
        }
    }

    public string city
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._city;
            }
            return PlayerPrefs.GetString("city");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._city = value;
            }
            else
            {
                PlayerPrefs.SetString("city", value);
            }
        }
    }

    public int timescore
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._timescore;
            }
            return PlayerPrefs.GetInt("timescore");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._timescore = value;
            }
            else
            {
                PlayerPrefs.SetInt("timescore", value);
            }
        }
    }

    public int gold
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._gold;
            }
            return PlayerPrefs.GetInt("gold");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._gold = value;
            }
            else
            {
                PlayerPrefs.SetInt("gold", value);
            }
        }
    }

    public int wincount
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._wincount;
            }
            return PlayerPrefs.GetInt("wincount");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._wincount = value;
            }
            else
            {
                PlayerPrefs.SetInt("wincount", value);
            }
        }
    }

    public int scorerank
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._scorerank;
            }
            return PlayerPrefs.GetInt("scorerank");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._scorerank = value;
            }
            else
            {
                PlayerPrefs.SetInt("scorerank", value);
            }
        }
    }

    public int wincountrank
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._wincountrank;
            }
            return PlayerPrefs.GetInt("wincountrank");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._wincountrank = value;
            }
            else
            {
                PlayerPrefs.SetInt("wincountrank", value);
            }
        }
    }

    public int skinlist
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._skinlist;
            }
            return PlayerPrefs.GetInt("skinlist", 1);
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._skinlist = value;
            }
            else
            {
                PlayerPrefs.SetInt("skinlist", value);
            }
        }
    }

    public int picsharecount
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._picsharecount;
            }
            return PlayerPrefs.GetInt("picsharecount");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._picsharecount = value;
            }
            else
            {
                PlayerPrefs.SetInt("picsharecount", value);
            }
        }
    }

    public int recordScore
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._recordScore;
            }
            return PlayerPrefs.GetInt("recordScore");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._recordScore = value;
            }
            else
            {
                PlayerPrefs.SetInt("recordScore", value);
            }
        }
    }

    public int videocount
    {
        get
        {
            if (this != Player.LocalPlayer)
            {
                return this._videocount;
            }
            return PlayerPrefs.GetInt("videocount");
        }
        set
        {
            if (this != Player.LocalPlayer)
            {
                this._videocount = value;
            }
            else
            {
                PlayerPrefs.SetInt("videocount", value);
            }
        }
    }

    public SkinManager.SkinType skinType
    {
        get
        {
            // selectskin holds a power of two, and its base-2 logarithm is the SkinType: 1 gives 0
            // (经典), 2 gives 1 (美食), 4 gives 2 (白雪公主). Mathf.Max keeps the logarithm's input at
            // least 1, so 0 or negative values give skin 0.
            return (SkinManager.SkinType)Mathf.Log(Mathf.Max(1, this.selectskin), 2f);
        }
    }

    /// <summary>
    /// Account ids are static and always stored in PlayerPrefs, independent of any instance.
    /// </summary>
    public static string LocalAccountID
    {
        get
        {
            return PlayerPrefs.GetString("LocalAccountID");
        }
        set
        {
            PlayerPrefs.SetString("LocalAccountID", value);
        }
    }

    public static string MachineAccountID
    {
        get
        {
            return PlayerPrefs.GetString("MachineAccountID");
        }
        set
        {
            PlayerPrefs.SetString("MachineAccountID", value);
        }
    }

    public int ShareGlod
    {
        get
        {
            // The reward drops by 10 for each share recorded on LocalPlayer, whatever instance
            // this is read from, and stops dropping after two: 0 shares gives 30, 1 gives 20, 2 or
            // more gives 10.
            return 30 - Mathf.Min(Player.LocalPlayer.picsharecount, 2) * 10;
        }
    }

    /// <summary>
    /// Asks the server to spend g gold. Status "0" means success, and the server's remaining gold
    /// then replaces the local value. cb is optional and gets true only on success; on failure gold
    /// is left unchanged.
    /// </summary>
    public void GoldSub(int g, Action<bool> cb)
    {
        DataManager.RequestUseGold(g, delegate(DataArgs da)
        {
            if (da.status != "0")
            {
                if (cb != null)
                {
                    cb(false);
                }
                return;
            }
            this.gold = da.dataPlayer.gold;
            if (cb != null)
            {
                cb(true);
            }
        });
    }

    /// <summary>
    /// Sends the nickname converted with DataManager.S2U8, the gender as its int text and the age
    /// as text. On status "0" the server's echoed values are stored; on any other status the
    /// requested values are stored locally anyway. The profile shows the edit either way, and only
    /// cb's argument differs. cb is invoked without a null check, so it must be given.
    /// </summary>
    public void EditInfo(string nn, Player.GenderType gt, int a, Action<bool> cb)
    {
        DataManager.RequestEditInfo(DataManager.S2U8(nn), (int)gt + string.Empty, a + string.Empty, delegate(DataArgs da)
        {
            if (da.status == "0")
            {
                this.nickname = da.dataPlayer.nickname;
                this.gender = da.dataPlayer.gender;
                this.age = da.dataPlayer.age;
                cb(true);
            }
            else
            {
                this.nickname = nn;
                this.gender = gt;
                this.age = a;
                cb(false);
            }
        });
    }

    /// <summary>
    /// Refreshes videocount from the server. On failure videocount is set to 10, which PlayerVideo
    /// treats as the cap, so further ads stay blocked until a later successful check.
    /// </summary>
    public void checkPlayerVideo(Action<bool> cb)
    {
        DataManager.RequestPlayVideo(delegate(DataArgs da)
        {
            if (da.status != "0")
            {
                this.videocount = 10;
                if (cb != null)
                {
                    cb(false);
                }
                return;
            }
            this.videocount = da.dataPlayer.videocount;
            if (cb != null)
            {
                cb(true);
            }
        });
    }

    public void PlayerVideo(Action todo)
    {
        Debug.Log("PlayerVideo");
        if (this.videocount < 10)
        {
            Debug.Log("PlayInterstitial");
            LORVOTEC.PlayInterstitial(true, delegate(bool ok)
            {
                if (ok)
                {
                    Debug.Log("PlayInterstitial ok");
                    this.checkPlayerVideo(delegate(bool ok2)
                    {
                        if (todo != null)
                        {
                            todo();
                        }
                    });
                    return;
                }
                Debug.Log("PlayInterstitial fail");
                TagText.Create().Set("暂无广告可观看，请稍候尝试");
            });
            return;
        }
        TagText.Create().Set("今日广告已达上限");
    }

    /// <summary>
    /// GenderType.无 and All both fall to the default Sex0 sprite.
    /// </summary>
    public Sprite SexImage
    {
        get
        {
            switch (this.gender)
            {
                case Player.GenderType.男:
                    return SpriteManager.instance.Sex1;
                case Player.GenderType.女:
                    return SpriteManager.instance.Sex2;
                default:
                    return SpriteManager.instance.Sex0;
            }
        }
    }

    /// <summary>
    /// With a size, the last two characters of headimg are replaced by it: "ab96" with size "0"
    /// becomes "ab0", so headimg must be at least two characters long. The URL is the cache key in
    /// SpriteManager, and the image is downloaded only on a miss. A failed download leaves
    /// headImage null and caches nothing. The sprite spans the whole texture with its pivot at the
    /// bottom-left.
    /// </summary>
    private IEnumerator getHeadImage(string size)
    {
        if (string.IsNullOrEmpty(this.headimg))
        {
            this.headImage = null;
        }
        else
        {
            string headurl = null;
            if (size != null)
            {
                headurl = this.headimg.Substring(0, this.headimg.Length - 2) + size;
            }
            else
            {
                headurl = this.headimg;
            }
            this.headImage = SpriteManager.Get(headurl);
            if (this.headImage == null)
            {
                WWW www = new WWW(headurl);
                yield return www;
                if (www.error == null)
                {
                    Texture2D texture = www.texture;
                    this.headImage = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
                    SpriteManager.Set(headurl, this.headImage);
                }
            }
        }
        // Waits one more frame before clearing the flag, so waitHeadRefresh stays true for at
        // least a frame even on an immediate cache hit.
        yield return null;
        this.waitHeadRefresh = false;
        yield break;
    }

    /// <summary>
    /// Sets waitHeadRefresh before starting the coroutine, so callers can poll it and read
    /// headImage once it turns false. A null size uses headimg unchanged.
    /// </summary>
    public void GetHeadImage(string size = null)
    {
        this.waitHeadRefresh = true;
        EffectTimer.Do(getHeadImage(size));
    }

    public bool waitHeadRefresh;

    public Sprite headImage;

    public enum LoginType
    {
        YK = 0,
        WX = 1,
        QQ = 2
    }

    public enum GenderType
    {
        无 = 0,
        男 = 1,
        女 = 2,
        All = 3
    }
}
