/*
 * Turns calls to its public methods into static video-ad events. Each method raises its matching
 * event, and only when that event has at least one subscriber, because a field-like event with
 * none is null.
 */
using UnityEngine;
using System;

public class AdYuMiManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {

	}

    public static event Action viewControllerForPresentingVideoModalViewEvent;
    public static event Action didCompleteVideoEvent;
    public static event Action rewardsVideoEvent;

    /// <summary>
    /// Naming the GameObject after the class lets anything that finds it by name, such as native
    /// code using UnitySendMessage, reach it as "AdYuMiManager".
    /// </summary>
    void Awake()
    {
        gameObject.name = GetType().ToString();
    }

    public void viewControllerForPresentingVideoModalView()
    {
        if (null != viewControllerForPresentingVideoModalViewEvent)
        {
            viewControllerForPresentingVideoModalViewEvent();
        }
    }

    public void didCompleteVideo()
    {
        if (null != didCompleteVideoEvent)
        {
            didCompleteVideoEvent();
        }
    }

    public void rewardsVideo()
    {
        if (null != rewardsVideoEvent)
        {
            rewardsVideoEvent();
        }
    }

}
