/*
 * Unity components and serializable settings for showing figure sprites and poster images and for
 * dressing a character. Figure and Poster read shared data through Cont.use: the figure sprite
 * array, poster textures from pc.item[1], and saved poster indices. An inactive poster that has an
 * image starts the Cont.use.Posters coroutine after a held click, while an active poster takes the
 * chosen image on click and reports to Cont.use.PosterClick. PlayerPos applies a Clothes set's
 * sprites and sorting layers and switches each set's extra object.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Figure : MonoBehaviour
{
    public int num;

    public SpriteRenderer r;

    public CameraRotation cm;

    /// <summary>
    /// Previous figure index kept so CancelFigure can restore it, with -1 meaning none.
    /// </summary>
    private int oldFigure;

    public Figure()
    {
        num = -1;
        oldFigure = -1;
    }

    public virtual void SetFigure(int v)
    {
        // The current figure is saved before it is replaced, and v = -1 clears the sprite, which
        // also disables cm.
        oldFigure = num;
        if (v != -1) r.sprite = Cont.use.figureSprites[v]; else r.sprite = null;
        cm.enabled = r.sprite != null;
        num = v;
    }

    public virtual void CancelFigure(int v)
    {
        // Goes back to the previous figure unless there was none or it is the one being cancelled,
        // so with old 2 and cancel 5 it returns to 2, but with old 5 and cancel 5 it clears.
        if (oldFigure != -1 && oldFigure != v)
        {
            r.sprite = Cont.use.figureSprites[oldFigure];
            num = oldFigure;
        }
        else
        {
            r.sprite = null;
            num = -1;
        }
        cm.enabled = r.sprite != null;
    }

    public virtual void ResetOld()
    {
        // Commits the current figure so a later cancel does not fall back past it.
        oldFigure = num;
    }
}


[System.Serializable]
public class Poster : MonoBehaviour
{
    public MeshRenderer r;

    public int num;

    public int imageNum;

    public SpriteRenderer lightObj;

    public bool active;

    /// <summary>
    /// -1 means no hold is in progress, and from 0 it adds up the seconds Fire1 stays held.
    /// </summary>
    private float press;

    private Color colorTarget;

    private int cPoster;

    public Poster()
    {
        imageNum = -1;
        press = -1f;
    }

    public virtual void Update()
    {
        lightObj.color = Color.Lerp(lightObj.color, colorTarget, Time.deltaTime * 5f);
        // A hold only counts while inactive, after OnMouseDown has set press to 0, with an image
        // present and guiStat true.
        if (!active && press >= 0 && imageNum != -1 && Cont.use.guiStat)
            if (Input.GetButton("Fire1"))
            {
                press += Time.deltaTime;
                // After more than one second the coroutine starts once, and press goes back to -1
                // so it waits for a new click.
                if (press > 1)
                {
                    StartCoroutine(Cont.use.Posters(imageNum, true));
                    press = -1f;
                }
            }
            else
                press = -1f;
    }

    public virtual void OnMouseDown()
    {
        if (active)
        {
            cPoster = Cont.use.GetCPoscter();
            // A result of -1 leaves the texture unchanged, but the poster is still highlighted and
            // the click is reported.
            if (cPoster != -1)
            {
                SetTexture(Cont.use.pc.item[1].item[cPoster].tex);
                imageNum = cPoster;
            }
            colorTarget = Color.green;
            Cont.use.PosterClick(num);
        }
        else
            press = 0f;
    }

    public virtual void OnMouseExit()
    {
        press = -1f;
    }

    public virtual void SetTexture(Texture v)
    {
        r.enabled = v != null;
        r.material.SetTexture("_MainTex", v);
    }

    public virtual void ResetColor()
    {
        colorTarget = Color.yellow;
        colorTarget.a = 0.1f;
    }

    public virtual void Enabled(bool v)
    {
        if (v)
        {
            lightObj.enabled = true;
            ResetColor();
        }
        else
        {
            colorTarget.a = 0;
            cPoster = -1;
        }
        var light = lightObj;
        var color = light.color;
        // The light alpha is reset to 0 so Update's lerp fades it toward colorTarget.
        color.a = 0;
        light.color = color;
        active = v;
    }

    public virtual void OtherClick()
    {
        // Stored values are index plus one, so 0 gives -1 (empty) and 3 gives 2, and an index
        // equal to cPoster is also shown as empty.
        var index = Cont.use.data.posters[num] - 1;
        if (index == cPoster) index = -1;
        if (index >= 0) { r.enabled = true; r.material.SetTexture("_MainTex", Cont.use.pc.item[1].item[index].tex); } else
        {
            r.enabled = false;
            r.material.SetTexture("_MainTex", null);
        }
        imageNum = index;
        ResetColor();
    }
}





[System.Serializable]
public class ActionSetting : ClassWithName
{
    public AnimationClip[] anim;

    public int pos;

    public bool once;

    public Vector3 staticPos;

    public float minDist;

    public ActionSetting()
    {
        minDist = 2;
    }
}

[System.Serializable]
public class PlayerSetting : ActionSetting
{
    public Vector2 guiCurrect;

    public float coofGShift;

    public PlayerSetting()
    {
        coofGShift = 1;
    }
}



[System.Serializable]
public class PlayerPos : ClassWithName
{
    public GameObject @object;

    public SpriteRenderer[] sprites;

    public Clothes[] clothes;

    public int faceNum;

    public Sprite[] faces;

    public virtual void SetClothes(int v)
    {
        {
            var i = 0;
            // Skips the face slot and null entries, and stops at the shorter of the two arrays.
            for (; i < sprites.Length && i < clothes[v].tex.Length; i++) if (sprites[i] != null && clothes[v].tex[i] != null && i != faceNum) sprites[i].sprite = clothes[v].tex[i];
        }
        {
            var i = 0;
            for (; i < clothes[v].spriteLayer.Length; i++) clothes[v].spriteLayer[i].obj.sortingOrder = clothes[v].spriteLayer[i].layer;
        }
        {
            var i = 0;
            // Only set v's additional object ends up active, and every other set's is hidden.
            for (; i < clothes.Length; i++) if (clothes[i].additional != null) clothes[i].additional.SetActive(i == v);
        }
    }

    public virtual void SetFace(int v)
    {
        // The bounds checks make an out-of-range face index do nothing.
        if (sprites.Length > faceNum && faces.Length > v) sprites[faceNum].sprite = faces[v];
    }
}

[System.Serializable]
public class Clothes : ClassWithName
{
    public GameObject additional;

    public ClothesSpriteLayer[] spriteLayer;

    public Sprite[] tex;
}

[System.Serializable]
public class ClothesSpriteLayer
{
    public SpriteRenderer obj;

    public int layer;
}



[System.Serializable]
public class PlayerState : ClassWithNameNum
{
    public string about;

    public float speedCoof;

    public double current;

    public float coof;

    public Texture tex;

    public PlayerState()
    {
        speedCoof = 5f;
        coof = 1f;
    }
}
