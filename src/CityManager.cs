/*
 * Loads cities with coordinates from a text resource and answers name lookups, random picks and
 * great-circle distances. Init fills the static list that FindCity and RandomCity read, while
 * GetAddress separately builds the local player's city and sets isInit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CityManager : MonoBehaviour {

    const float EARTH_RADIUS = 6378.137F;

    static List<CityInfo> Citys = new List<CityInfo>();
    public static bool isInit = false;

    public static CityInfo MyCityInfo = null;

    /// <summary>
    /// Each line splits on commas as name, x, y; only names shorter than five characters are kept,
    /// and numbers parse with the invariant culture so locale decimal commas don't break them.
    /// </summary>
    public static void Init() {
        var linkstr = Resources.Load<TextAsset>("city_location").text;
        var temp = linkstr.Split('\n');
        foreach (var item in temp) {
            var strs = item.Split(',');
            CityInfo ci = new CityInfo();
            if (strs[0].Length < 5) {
                ci.Name = strs[0];
                ci.Loaction = new Vector2(float.Parse(strs[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(strs[2], System.Globalization.CultureInfo.InvariantCulture));
                Citys.Add(ci);
            }
        }

    }

    /// <summary>
    /// Returns null when no name matches exactly.
    /// </summary>
    public static CityInfo FindCity(string name) {
        CityInfo city =  Citys.Find(c => {
            return c.Name == name;
        });

        return city;
    }

    public static CityInfo RandomCity {
        get {
            // Throws when the list is empty, because Range(0, 0) returns 0.
            return Citys[UnityEngine.Random.Range(0,Citys.Count)];
        }
    }

    private static float rad(float d) {
        return d * Mathf.PI / 180.0F;
    }

    /// <summary>
    /// 根据实际经纬度计算两点之间的距离(km)
    /// </summary>
    /// <param name="loc1"></param>
    /// <param name="loc2"></param>
    /// <returns></returns>
    public static float GetDistance(Vector2 loc1, Vector2 loc2) {
        // x is longitude and y latitude in degrees. The haversine formula gives the central angle,
        // scaled by the radius in km and rounded to four decimals; e.g. points one degree of
        // latitude apart give about 0.01745 rad, or 111.3195 km.
        float lat1 = loc1.y;
        float lng1 = loc1.x;
        float lat2 = loc2.y;
        float lng2 = loc2.x;
        float radLat1 = rad(lat1);
        float radLat2 = rad(lat2);
        float a = radLat1 - radLat2;
        float b = rad(lng1) - rad(lng2);
        float result = 2 * Mathf.Asin(Mathf.Sqrt(Mathf.Pow(Mathf.Sin(a / 2), 2) + Mathf.Cos(radLat1) * Mathf.Cos(radLat2) * Mathf.Pow(Mathf.Sin(b / 2), 2)));
        result = result * EARTH_RADIUS;
        result = Mathf.Round(result * 10000) / 10000;
        return result;
    }

    public static float GetRandomDistance(Vector2 loc1, Vector2 loc2) {
        // Shifts each point by up to 0.1 degree in a random direction before measuring.
        return GetDistance(loc1 + UnityEngine.Random.insideUnitCircle * 0.1f, loc2 + UnityEngine.Random.insideUnitCircle * 0.1f);
    }

    public static void GetAddress() {
        MyCityInfo = new CityInfo();
        if (Player.LocalPlayer.city.Equals("unknow")) {
            MyCityInfo.Name = "未知";
        } else {
            MyCityInfo.Name = Player.LocalPlayer.city;
        }
        MyCityInfo.Loaction = new Vector2(Player.LocalPlayer.xpos, Player.LocalPlayer.ypos);
        Debug.Log(MyCityInfo.Name + " " + MyCityInfo.Loaction);
        isInit = true;
    }
}

public class CityInfo {
    public string Name;
    public Vector2 Loaction;
}
