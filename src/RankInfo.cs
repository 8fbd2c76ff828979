/*
 * Plain data component holding one ranking row's rank, score, wins and nickname.
 */
using UnityEngine;

public class RankInfo : MonoBehaviour
{
    public int rank;
    public int score;
    public int wincount;
    public string nickname;
}
