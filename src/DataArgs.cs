/*
 * Carries player and account values: a Player, a loosely typed dictionary, a ranking list and a
 * set of string fields. None of the code here fills or reads them.
 */
using System.Collections.Generic;

public class DataArgs
{
    /// <summary>
    /// dataPlayer and Ranks are created along with the object, while Data starts out null.
    /// </summary>
    public Player dataPlayer = new Player();
    public Dictionary<string, object> Data;
    public List<Player> Ranks = new List<Player>();

    /// <summary>
    /// Every scalar field is a string, so numeric-looking values such as score or gold need parsing
    /// before any arithmetic.
    /// </summary>
    public string accountid;
    public string logintype;
    public string userid;
    public string nickname;
    public string headimg;
    public string score;
    public string popstar;
    public string timescore;
    public string gold;
    public string city;
    public string gender;
    public string age;
    public string wincount;
    public string xpos;
    public string ypos;
    public string status;
    public string scorerank;
    public string wincountrank;
    public string route;
    public string sharegold;
    public string skinlist;
    public string selectskin;
    public string sharetotalgold;
    public string picsharecount;
    public string pricecount;
    public string videocount;
}
