/*
 * Swaps an Image's sprite for the current skin, picking the sprite table by role: board cells,
 * blocks, or a per-skin sprites array.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinItemImage : SkinItem
{
    private void Awake()
    {
        // This Awake hides SkinItem.Awake, so the base call is needed to stay registered with
        // SkinManager.
        base.Awake();
        this.image = base.GetComponent<Image>();
    }

    public override void Refresh(SkinManager.SkinType skinType)
    {
        if (this.isGrid)
        {
            Block.BlockType blockType = Block.BlockType.none;
            // AI cells take their sprite from AIControl.skinType, but the tint below still tests
            // the skin passed in.
            if (this.isAI)
            {
                blockType = base.GetComponent<AIGrid>().blockType;
                this.image.overrideSprite = SkinManager.blockSprite[(int)AIControl.skinType, (int)blockType];
            }
            else
            {
                blockType = base.GetComponent<Grid>().blockType;
                this.image.overrideSprite = SkinManager.blockSprite[(int)skinType, (int)blockType];
            }
            // Empty cells in the 经典 skin get a dark gray tint; every other case resets to white.
            if (skinType == SkinManager.SkinType.经典 && blockType == Block.BlockType.none)
            {
                this.image.color = new Color(0.21960784f, 0.21960784f, 0.21960784f, 1f);
            }
            else
            {
                this.image.color = Color.white;
            }
        }
        else if (this.isBlock)
        {
            this.image.overrideSprite = SkinManager.colorSprite[(int)skinType, (int)base.GetComponent<Block>().blockType];
        }
        else if (this.sprites[(int)skinType] != null)
        {
            // sprites is indexed by SkinType; a null entry hides the Image for that skin.
            this.image.overrideSprite = this.sprites[(int)skinType];
            this.image.enabled = true;
        }
        else
        {
            this.image.enabled = false;
        }
    }

    private Image image;

    public bool isGrid;

    public bool isBlock;

    public bool isEffect;

    public Sprite[] sprites;
}
