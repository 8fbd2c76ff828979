/*
 * Plays a looping demo of a merge on the tip board. Awake derives TipGrid's prefab, parent and
 * cell spacing; Start builds a 3-row board and starts loopTip. Each pass lays sevens on the
 * diagonal (0,3), (1,2), (2,1) and other blocks at the middle row's ends. It flies the outer
 * sevens into the centre, explodes the centre with the current skin's effect, clears the rest and
 * repeats.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class TipGridControl : MonoBehaviour
{
    public GameObject TipGridPrefab;
    public Transform TipGridParent;

    private void Awake()
    {
        TipGrid.PREFAB = TipGridPrefab;
        TipGrid.Parent = TipGridParent;
        // Spacing is the prefab's size times its world scale; W is widened by 1.1 and H shortened
        // by 0.85, so rows sit closer together than a full cell height.
        TipGrid.W = TipGridPrefab.GetComponent<RectTransform>().sizeDelta.x * TipGridPrefab.transform.lossyScale.x * 1.1f;
        TipGrid.H = TipGridPrefab.GetComponent<RectTransform>().sizeDelta.y * TipGridPrefab.transform.lossyScale.y * 0.85f;
    }

    void Start()
    {
        // A dia of 3 gives the 7-cell board whose indices loopTip uses directly.
        TipGrid.Reset(3);
        
        StartCoroutine(loopTip());
    }

    IEnumerator loopTip()
    {
        do
        {
            TipGrid.Grids[0, 3].SetSprite(Block.BlockType.seven);
            TipGrid.Grids[1, 0].SetSprite(Block.BlockType.four);
            TipGrid.Grids[1, 2].SetSprite(Block.BlockType.seven);
            TipGrid.Grids[1, 4].SetSprite(Block.BlockType.five);
            TipGrid.Grids[2, 1].SetSprite(Block.BlockType.seven);
            yield return new WaitForSeconds(0.5f);

            // After each Create1, Effect.instance is moved under this object's parent, the same
            // parent BombEffect gets.
            Effect.Create1(TipGrid.Grids[0,3].blockType, TipGrid.Grids[0, 3].transform.position, TipGrid.Grids[1, 2].transform.position, Vector3.one * 0.6f);
            Effect.instance.transform.SetParent(transform.parent);
            Effect.Create1(TipGrid.Grids[0, 3].blockType, TipGrid.Grids[2, 1].transform.position, TipGrid.Grids[1, 2].transform.position, Vector3.one * 0.6f);
            Effect.instance.transform.SetParent(transform.parent);

            // The outer sevens are cleared as soon as their flights start, so only the flying
            // effects show them.
            TipGrid.Grids[0, 3].SetSprite(Block.BlockType.none);
            TipGrid.Grids[2, 1].SetSprite(Block.BlockType.none);

            // One pass takes 0.5 + 0.3 + 0.1 + 1 s, about 1.9 s.
            yield return new WaitForSeconds(0.3f);
            // The explosion scale is 1.5 × 0.6 = 0.9, matching the 0.6 scale of the flight
            // effects.
            StartCoroutine(BombEffect(TipGrid.Grids[1, 2].transform.position, Vector3.one * 1.5f * 0.6f, transform.parent));
            TipGrid.Grids[1, 2].SetSprite(Block.BlockType.none);
            yield return new WaitForSeconds(0.1f);
            TipGrid.Grids[1, 0].SetSprite(Block.BlockType.none);
            TipGrid.Grids[1, 4].SetSprite(Block.BlockType.none);
            yield return new WaitForSeconds(1f);
        } while (true);
    }

    /// <summary>
    /// With the classic skin, three pieces spawn 0.05 s apart, each growing from zero over 0.2 s,
    /// then all play back in reverse. With the two other listed skins, one named prefab is shown
    /// for 2 s. Any other skin shows nothing.
    /// </summary>
    IEnumerator BombEffect(Vector2 position,Vector3 scale,Transform parent)
    {
        GameObject go = null;
        switch (SkinManager.skinType)
        {
            case SkinManager.SkinType.经典:
                Effect e1 = (Instantiate(Effect.Bomb1, Vector2.zero, Quaternion.identity) as GameObject).GetComponent<Effect>();
                if (parent != null)
                {
                    e1.transform.SetParent(parent);
                }
                e1.transform.position = position;
                // Turning auto-kill off keeps the finished tween alive, so PlayBackwards can
                // reverse it later.
                Tween t1 = e1.transform.DOScale(scale, 0.2f).ChangeStartValue(Vector3.zero).SetAutoKill(false);
                yield return new WaitForSeconds(0.05f);
                Effect e2 = (Instantiate(Effect.Bomb2, Vector2.zero, Quaternion.identity) as GameObject).GetComponent<Effect>();
                if (parent != null)
                {
                    e2.transform.SetParent(parent);
                }
                e2.transform.position = position;
                Tween t2 = e2.transform.DOScale(scale, 0.2f).ChangeStartValue(Vector3.zero).SetAutoKill(false);
                yield return new WaitForSeconds(0.05f);
                Effect e3 = (Instantiate(Effect.Bomb3, Vector2.zero, Quaternion.identity) as GameObject).GetComponent<Effect>();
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
                // The last piece is killed and destroyed when its reverse tween is back at its start;
                // the other two are killed and destroyed on timers, and the null checks cover pieces
                // that were destroyed elsewhere.
                t3.OnRewind(() =>
                {
                    t3.Kill();
                    Destroy(e3.gameObject);
                });
                yield return new WaitForSeconds(0.05f);
                if(e1 != null)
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
                break;
            case SkinManager.SkinType.美食:
                go = PrefabManager.New("baozibaozha");
                go.transform.SetParent(parent, false);
                go.transform.position = position;
                yield return new WaitForSeconds(2f);
                Destroy(go);
                break;
            case SkinManager.SkinType.白雪公主:
                go = PrefabManager.New("pingguobaozha");
                // Unlike the 美食 branch this keeps the world transform when reparenting; the
                // position is set in world space right after in both branches.
                go.transform.SetParent(parent, true);
                go.transform.position = position;
                yield return new WaitForSeconds(2f);
                Destroy(go);
                break;
        }
    }
}
