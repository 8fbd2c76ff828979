using UnityEngine;

public class ConcernWXForm : Form {

    public static void Create() {
        PrefabManager.New("Form/ConcernWXForm");
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Opens WeChat through the SDK.
    /// </summary>
    public void Sure() {
        LORVOTEC.OpenWX();
    }
}
