/*
 * Holds one grid cell's display state: its block type, sprite and head marker. The sprite comes
 * from SkinManager using either the AI's skin or the player's, chosen by isAI, so isAI must be set
 * before SetType.
 */
using UnityEngine;
using UnityEngine.UI;

public class Block : MonoBehaviour {
    
    public Plan plan;
    public Grid grid;
    public AIGrid aigrid;
    Color color;
    public int ID;
    public Image image;
    public BlockType blockType = BlockType.none;

    public enum BlockType{
        none,one,two,three,four,five,six,seven,all,    
    }

    public static GameObject PREFAB = null;
    public static Sprite[] BlockSprites = new Sprite[8];

    void Awake () {
        image = GetComponent<Image>();
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Setting world rotation to zero every frame keeps the cell upright even when a parent
        // rotates.
        transform.eulerAngles = Vector3.zero;
	}

    public static float W = 0;
    public static float H = 0;

    public void SetColor(Color c) {
        image.color = c;
    }

    public GameObject headSign;
    bool head = false;

    public bool isHead {
        get {
            return head;
        }
        set {
            head = value;
            if (head) {
                headSign.SetActive(true);
            } else {
                headSign.SetActive(false);
            }
        }
    }

    public bool isAI;

    /// <summary>
    /// Changing isAI later does not refresh the sprite; SetType has to be called again.
    /// </summary>
    public void SetType(BlockType type) {
        blockType = type;
        if (isAI) {
            image.overrideSprite = SkinManager.GetBlockSprite(AIControl.skinType,type);
        } else {
            image.overrideSprite = SkinManager.GetBlockSprite(SkinManager.skinType, type);
        }
        
    }
}
