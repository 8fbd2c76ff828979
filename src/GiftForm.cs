/*
 * Gift popup that shows a message on receive and points a hand hint at the rubbish bin after
 * closing.
 */
using UnityEngine;

public class GiftForm : Form {

    public static void Create() {
        PrefabManager.New("Form/GiftForm");
    }

    void Awake() {
        base.Awake();
    }

    // Use this for initialization
    void Start () {
	
	}

    public override void Close() {
        base.Close();
        // The hint sits 40 units right and 50 down from the bin.
        HandTip.Create().Run(RubbishBin.instance.transform.position + Vector3.right * 40 + Vector3.down * 50, 4);
    }

    public void Receive() {
        TagText.Create().Set(LanguageManager.Get("k11"));
    }
}
