/*
 * Spawns short-lived UI sprite effects: a sprite that flies toward a target, a colour sprite that
 * grows and fades, a bomb burst, and a star-light streak. Most factories assign MyCanvas.Main
 * before instantiating, because Awake parents each new Effect under that canvas. The sprite comes
 * from the player skin or the AI skin, depending on the canvas. A DOTween tween then animates the
 * object and destroys it on completion. Bomb bursts are timed sequences, so they run as coroutines
 * on EffectTimer, since static methods have no MonoBehaviour to start them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
public class Effect : MonoBehaviour {

	public Image image;
	public static Sprite [] EffectSprites = new Sprite [8];
	/// <summary>
	/// Must be assigned before any Create1 or Create2 call, because every one of them instantiates
	/// it.
	/// </summary>
	public static GameObject PREFAB = null;
	public static Effect instance = null;
    /// <summary>
    /// The three layers of the classic bomb burst, spawned one after another by BombEffect.
    /// </summary>
    public static GameObject Bomb1;
    public static GameObject Bomb2;
    public static GameObject Bomb3;

    /// <summary>
    /// Runs inside Instantiate, before the factory gets the object back, so MyCanvas.Main must
    /// already point at the target canvas; worldPositionStays false keeps the prefab's local
    /// layout.
    /// </summary>
    void Awake() {
		instance = this;
		image = GetComponent<Image> ();
		transform.SetParent (MyCanvas.Main.transform,false);
	}

	void Remove(){
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    #region 方向
    public static Effect Create1 (Block.BlockType bt, Vector3 start, Vector3 end ,MyCanvas mc) {
		MyCanvas.Main = mc;
		// Pulls the end point back toward start by one eighth of the scaled cell width plus
		// height; with W=H=80 and scales of 1 the sprite stops 20 units short.
		end -= (end-start).normalized*(Grid.W*UICanvas.WidthScale+Grid.H*UICanvas.HeightScale)/8;
		// The z rotation is the travel angle minus 180 degrees, e.g. moving straight right (angle
		// 0) gives -180.
		Effect e = (Instantiate (PREFAB, Vector2.zero, Quaternion.Euler (new Vector3 ( 0, 0, Mathf.Atan2(end.y-start.y,end.x-start.x)*Mathf.Rad2Deg-180 ))) as GameObject).GetComponent<Effect>();
        e.transform.position = start;
        // Position is set in world space first; then only the local z is reset to 0, leaving x and
        // y where they landed.
        e.transform.localPosition = new Vector3(e.transform.localPosition.x, e.transform.localPosition.y, 0);
		// The player canvas uses the player's skin; any other canvas uses the AI skin.
		if (mc == UICanvas.instance) {
			e.image.overrideSprite = SkinManager.GetEffectSprite(SkinManager.skinType, bt);
		} else {
			e.image.overrideSprite = SkinManager.GetEffectSprite(AIControl.skinType, bt);
		}

		e.image.SetNativeSize ();

		// ChangeStartValue restarts the 0.3 s move from start, and only its completion destroys
		// the object.
		e.transform.DOMove (end, 0.3f).ChangeStartValue (start).OnComplete (()=>{
			e.Remove();
		});

		return e;
	}

	public static Effect Create2(Block.BlockType bt, Vector3 position, MyCanvas mc) {
		MyCanvas.Main = mc;
		Effect e = (Instantiate(PREFAB, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Effect>();
		e.transform.position = position;
		if (mc == UICanvas.instance) {
			e.image.overrideSprite = SkinManager.GetColorSprite(SkinManager.skinType, bt);
		} else {
			e.image.overrideSprite = SkinManager.GetColorSprite(AIControl.skinType, bt);
		}

		e.image.SetNativeSize ();

		// Grows from 1 to 2 while the colour fades from white to clear over the same 0.3 s; only
		// the fade's completion removes it.
		e.transform.DOScale(Vector3.one*2, 0.3f).ChangeStartValue(Vector3.one);

		e.image.DOColor(Color.clear, 0.3f).ChangeStartValue(Color.white).OnComplete (()=>{
			e.Remove();
		});

		return e;

	}

	/// <summary>
	/// Unlike the canvas overloads, these always target UICanvas and the player skin, and they
	/// return nothing.
	/// </summary>
	public static void Create1(Block.BlockType bt, Vector3 start, Vector3 end) {
		Create1 (bt,start, end, Vector3.one);
	}

	public static void Create1 (Block.BlockType bt, Vector3 start, Vector3 end,  Vector3 scale) {
		MyCanvas.Main = UICanvas.instance;
		end -= (end-start).normalized*(Grid.W*UICanvas.WidthScale+Grid.H*UICanvas.HeightScale)/8;
		Effect e = (Instantiate (PREFAB, Vector2.zero, Quaternion.Euler (new Vector3 ( 0, 0, Mathf.Atan2(end.y-start.y,end.x-start.x)*Mathf.Rad2Deg-180 ))) as GameObject).GetComponent<Effect>();
		e.transform.position = start;
		e.transform.localScale = scale;
		e.image.overrideSprite = SkinManager.GetEffectSprite(SkinManager.skinType, bt);
		e.image.SetNativeSize ();

		e.transform.DOMove (end, 0.3f).ChangeStartValue (start).OnComplete (()=>{
			e.Remove();
		});
	}

	public static void Create2(Block.BlockType bt, Vector3 position) {
		Create2 (bt, position, Vector3.one);
	}

	public static void Create2(Block.BlockType bt, Vector3 position, Vector3 scale) {
		MyCanvas.Main = UICanvas.instance;
		Effect e = (Instantiate(PREFAB, Vector2.zero, Quaternion.identity) as GameObject).GetComponent<Effect>();
		e.transform.position = position;
		e.transform.localScale = scale;
		e.image.overrideSprite = SkinManager.GetColorSprite(SkinManager.skinType, bt);
		e.image.SetNativeSize ();

		// Doubles whatever scale was passed, e.g. 0.5 grows to 1.
		e.transform.DOScale(scale*2, 0.3f).ChangeStartValue(scale);

		e.image.DOColor(Color.clear, 0.3f).ChangeStartValue(Color.white).OnComplete (()=>{
			e.Remove();
		});

	}
    #endregion
    #region 爆炸

    /// <summary>
    /// Layers start at 0, 0.05 and 0.1 s and each grows from zero to scale over 0.2 s.
    /// SetAutoKill(false) keeps each finished tween alive so it can be replayed backwards at 0.3 s.
    /// </summary>
    static IEnumerator BombEffect(Vector2 position, Vector3 scale, Transform parent)
    {
        Effect e1 = (Instantiate(Bomb1, Vector2.zero, Quaternion.identity) as GameObject).GetComponent<Effect>();
        if (parent != null)
        {
            e1.transform.SetParent(parent);
        }
        
        e1.transform.position = position;

        Tween t1 = e1.transform.DOScale(scale, 0.2f).ChangeStartValue(Vector3.zero).SetAutoKill(false);

        yield return new WaitForSeconds(0.05f);

        Effect e2 = (Instantiate(Bomb2, Vector2.zero, Quaternion.identity) as GameObject).GetComponent<Effect>();
        if (parent != null)
        {
            e2.transform.SetParent(parent);
        }
        e2.transform.position = position;
        Tween t2 = e2.transform.DOScale(scale, 0.2f).ChangeStartValue(Vector3.zero).SetAutoKill(false);

        yield return new WaitForSeconds(0.05f);

        Effect e3 = (Instantiate(Bomb3, Vector2.zero, Quaternion.identity) as GameObject).GetComponent<Effect>();
        if (parent != null)
        {
            e3.transform.SetParent(parent);
        }
        e3.transform.position = position;
        Tween t3 = e3.transform.DOScale(scale, 0.2f).ChangeStartValue(Vector3.zero).SetAutoKill(false);

        yield return new WaitForSeconds(0.2f);

        t1.PlayBackwards();
        t2.PlayBackwards();
        t3.PlayBackwards();
        // Only the last layer shrinks fully before it is killed and destroyed. The others are killed
        // then destroyed 0.05s and 0.1s into the shrink.
        t3.OnRewind(() => { t3.Kill(); Destroy(e3.gameObject); });


        yield return new WaitForSeconds(0.05f);
        // Unity's null check is true once the object has been destroyed, so a layer that is
        // already gone is skipped.
        if (e1 != null)
        {
            t1.Kill();
            Destroy(e1.gameObject);
        }
        yield return new WaitForSeconds(0.05f);
        if (e2 != null)
        {
            t2.Kill();
            Destroy(e2.gameObject);
        }

        yield return new WaitForSeconds(0.1f);
    }

    static IEnumerator BombEffect(Vector2 position, string path)
    {
        // Sets local z to -1 after world placement; the object is removed after 2 s whatever its
        // own animation does.
        GameObject go = PrefabManager.New(path);
        go.transform.position = position;
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -1);

        yield return new WaitForSeconds(2f);
        Destroy(go);

    }

    public static void Create3(Vector2 position, Vector3 scale, MyCanvas mc)
    {
        MyCanvas.Main = mc;

        // Only the player skin selects the style, whichever canvas is passed; a skin not listed
        // here spawns nothing.
        switch (SkinManager.skinType)
        {
            case SkinManager.SkinType.经典:
                EffectTimer.Do(BombEffect(position, scale, mc.transform));
                break;
            case SkinManager.SkinType.美食:
                EffectTimer.Do(BombEffect(position, "baozibaozha"));
                break;
            case SkinManager.SkinType.白雪公主:
                EffectTimer.Do(BombEffect(position, "pingguobaozha"));
                break;
        }
    }

    /// <summary>
    /// Leaves MyCanvas.Main untouched, so each layer's Awake parents it under the last canvas
    /// assigned before the layer is moved under the given parent.
    /// </summary>
    public static void Create3(Vector2 position, Vector3 scale, Transform parent)
    {
        EffectTimer.Do(BombEffect(position, scale, parent));
    }

#endregion
#region 星光
    public static void CreateXG(Vector3 start, Vector3 end, MyCanvas mc)
    {
        start += Vector3.back;
        end += Vector3.back;

        MyCanvas.Main = mc;
        float blockWidth;

        // blockWidth is the cell width plus height, scaled on the player canvas and raw on any
        // other canvas.
        if (mc == UICanvas.instance)
        {
            blockWidth = Grid.W * UICanvas.WidthScale + Grid.H * UICanvas.HeightScale;
        }
        else {
            blockWidth = Grid.W + Grid.H;

        }

        float dis = Vector3.Distance(start, end);

        Vector3 dir = (end - start).normalized;
        Vector3 rot = new Vector3(0, 0, Mathf.Atan2(end.y - start.y, end.x - start.x) * Mathf.Rad2Deg - 90);

        // Overshoots the target by 0.2 blockWidth.
        end += dir * blockWidth * 0.2f;

        // Example with blockWidth 100: at distance 350 the streak travels 250+30=280 units and
        // ends 20 past the target; at distance 60 it travels only 30.
        if (dis > blockWidth)
        {
            start = end - dir * (dis - blockWidth) - dir * blockWidth * 0.3f;
        }
        else
        {
            start = end - dir * blockWidth * 0.3f;
        }

        GameObject go = Instantiate(PrefabManager.Load("xingguang"), start, Quaternion.Euler(rot)) as GameObject;
        go.transform.localPosition = start;

        // Travels for 0.66 s, then destroys itself.
        go.transform.DOMove(end, 0.66f).ChangeStartValue(start).OnComplete(() => { Destroy(go); });
    }

    #endregion
}
