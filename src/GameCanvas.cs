/*
 * Publishes the latest awakened GameCanvas through the static instance field.
 */
using UnityEngine;

public class GameCanvas : MyCanvas
{
    public static GameCanvas instance = null;
    void Awake()
    {
        instance = this;
    }
}
