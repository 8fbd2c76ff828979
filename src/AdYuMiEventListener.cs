/*
 * Logs the three video-ad events that AdYuMiManager raises, attaching its handlers while the
 * component is enabled and removing them when it is disabled.
 */
using UnityEngine;

public class AdYuMiEventListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// The events are static, so without the matching removal in OnDisable a disabled or destroyed
    /// listener would stay subscribed and keep logging.
    /// </summary>
    void OnEnable()
    {
        AdYuMiManager.viewControllerForPresentingVideoModalViewEvent += viewControllerForPresentingVideoModalViewEvent;
        AdYuMiManager.didCompleteVideoEvent += didCompleteVideoEvent;
        AdYuMiManager.rewardsVideoEvent += rewardsVideoEvent;
    }

    void OnDisable()
    {
        AdYuMiManager.viewControllerForPresentingVideoModalViewEvent -= viewControllerForPresentingVideoModalViewEvent;
        AdYuMiManager.didCompleteVideoEvent -= didCompleteVideoEvent;
        AdYuMiManager.rewardsVideoEvent -= rewardsVideoEvent;
    }



    private void viewControllerForPresentingVideoModalViewEvent()
    {
        Debug.Log("video, ViewControllerPresentingView");
    }

    private void didCompleteVideoEvent()
    {
        Debug.Log("video, shutDown");
    }

    private void rewardsVideoEvent()
    {
        Debug.Log("video, reward");
    }
}
