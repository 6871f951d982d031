/*
 * Drives the main camera. In portrait it lets the player drag the camera along one axis (x or z,
 * set by camScroll). In landscape it pins the camera to the start line, and it can also glide
 * toward a custom point. Scroll turns mouse drags into a clamped position with a rubber-band
 * overshoot past camLimit that springs back after release. Shop and CustomPos move the camera with
 * iTween, and the smooth, Cont.use.shop and customPos flags stop Update from fighting those
 * tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CameraCont : MonoBehaviour
{
    public CameraScroll camScroll;
    public Vector2 camLimit;
    public LayerMask[] layers;
    public ShopRotation[] shopRotation;
    Vector2 lastPosition;
    Vector2 objPos;
    bool swipingX;
    bool swipingY;
    Vector2 tr;
    Vector2 shift;
    public bool scrollStat;
    bool customPos;
    bool smooth;
    /// <summary>
    /// Set in Awake; other scripts reach the camera through it.
    /// </summary>
    [System.NonSerialized] public static CameraCont use;
    public Vector3 custom;
    Vector3 startPos;
    Vector3 startRot;

    public CameraCont()
    {
        // These are defaults only: Start overwrites startPos with the scene position, and startRot
        // stays zero.
        startPos = new Vector3(0.0f, 1.5f, -12.95f);
        startRot = Vector3.zero;
    }

    public virtual void Awake()
    {
        use = this;
    }

    public virtual IEnumerator Start()
    {
        // Waits a single end-of-frame when Cont.use is missing, then reads Cont.use without
        // checking it again.
        if (Cont.use == null)
        {
            yield return new WaitForEndOfFrame();
        }
        // The start pose is recorded before the move, so only the live x is changed to the
        // player's x.
        SetStartPos(transform.position, startRot);
        float playerX = Cont.use.player.transform.position.x;
        transform.position = new Vector3(playerX, transform.position.y, transform.position.z);
    }

    public virtual void SetStartPos(Vector3 p, Vector3 r)
    {
        startPos = p;
        startRot = r;
    }

    public virtual void Update()
    {
        // Portrait (width < height) enables drag scrolling; landscape pins the camera.
        scrollStat = Screen.width < Screen.height;
        if (!smooth && !Cont.use.shop && !customPos)
        {
            // Scrolling runs only while the camera sits exactly on startPos along the non-scroll
            // axis, or a custom target is set. Otherwise the last line eases the camera back there
            // first.
            if (camScroll == CameraScroll.x && transform.position.z == startPos.z || camScroll == CameraScroll.z && transform.position.x == startPos.x || custom != Vector3.zero)
            {
                if (custom == Vector3.zero)
                {
                    if (scrollStat)
                    {
                        // Drags are ignored while the first help text is non-empty or the menu is
                        // open.
                        if (Cont.use.helpText[0] == string.Empty && !Cont.use.menu)
                        {
                            if (camScroll == CameraScroll.x)
                            {
                                // Uses dir 0 (horizontal mouse drag), speed 7 and overshoot
                                // enabled; the z branch makes the same call.
                                float newX = Scroll(0, transform.position.x, camLimit, 7, true);
                                transform.position = new Vector3(newX, transform.position.y, transform.position.z);
                            }
                            else if (camScroll == CameraScroll.z)
                            {
                                float newZ = Scroll(0, transform.position.z, camLimit, 7, true);
                                transform.position = new Vector3(transform.position.x, transform.position.y, newZ);
                            }
                        }
                    }
                    else if (camScroll == CameraScroll.x)
                    {
                        // In landscape the scroll axis is pinned to startPos.
                        var startX = startPos.x;
                        transform.position = new Vector3(startX, transform.position.y, transform.position.z);
                    }
                    else
                    {
                        var startZ = startPos.z;
                        transform.position = new Vector3(transform.position.x, transform.position.y, startZ);
                    }
                }
                else
                {
                    // A non-zero custom point overrides scrolling, and the camera glides there at
                    // 10 units per second.
                    transform.position = Vector3.MoveTowards(transform.position, custom, 10 * Time.deltaTime);
                }
                return;
            }
            // Eases toward startPos at 10 units per second, keeping the current scroll-axis value
            // only in portrait.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(!(camScroll == CameraScroll.x && scrollStat) ? startPos.x : transform.position.x, startPos.y, !(camScroll == CameraScroll.z && scrollStat) ? startPos.z : transform.position.z), 10 * Time.deltaTime);
        }
    }

    /// <summary>
    /// Returns the new value of v along one axis. dir 0 reads horizontal drag with swipingX and
    /// objPos.x; dir 1 reads vertical drag with swipingY and objPos.y. The drag state lives in
    /// fields across frames.
    /// </summary>
    public virtual float Scroll(int dir, float v, Vector2 limit, float speed, bool shiftStat)
    {
        float pos = 0;
        if (Input.GetMouseButton(0))
        {
            if (!swipingX && dir == 0 || !swipingY && dir == 1)
            {
                // On the first pressed frame it anchors the mouse and the drag-start value, with
                // no movement yet.
                lastPosition = Input.mousePosition;
                if (dir == 0)
                {
                    objPos.x = v;
                    swipingX = true;
                }
                else
                {
                    objPos.y = v;
                    swipingY = true;
                }
            }
            else
            {
                // On later frames tr is the total drag from the anchor, not a per-frame delta.
                tr = Input.mousePosition - (Vector3)lastPosition;
            }
        }
        else
        {
            // Release clears the drag, so the next press starts a new anchor.
            tr = Vector2.zero;
            swipingX = false;
            swipingY = false;
            lastPosition = Vector2.zero;
        }
        float overshoot = 0;
        if (tr.x != 0 && swipingX && dir == 0 || tr.y != 0 && swipingY && dir == 1)
        {
            // Dragging right lowers the value: with width 1080, speed 7 and a 540 px drag, pos =
            // objPos.x - 3.5.
            pos = (dir != 0 ? objPos.y : objPos.x) - (dir != 0 ? tr.y * speed / Screen.height : tr.x * speed / Screen.width);
            // Overshoot is a tenth of the distance past the crossed limit. For example, limit (-5,
            // 5) and pos 7 give 0.2, so the result is 5.2 instead of 7.
            overshoot = !shiftStat ? 0 : (pos >= limit.x ? pos <= limit.y ? 0 : pos - limit.y : -(pos - limit.x)) / 10;
            if (dir == 0)
            {
                shift.x = overshoot;
            }
            else
            {
                shift.y = overshoot;
            }
        }
        else
        {
            pos = v;
        }
        if (shiftStat)
        {
            // After release the stored overshoot decays by 5 per second, so a camera left outside
            // the limits springs back to the edge.
            if (shift.x > 0 && !swipingX && dir == 0)
            {
                shift.x = Mathf.MoveTowards(shift.x, 0, 5 * Time.deltaTime);
                overshoot = shift.x;
            }
            else if (shift.y > 0 && !swipingY && dir == 1)
            {
                shift.y = Mathf.MoveTowards(shift.y, 0, 5 * Time.deltaTime);
                overshoot = shift.y;
            }
        }
        // Out-of-range values are clamped to the limit and pushed outward by the overshoot.
        if (pos < limit.x)
        {
            pos = limit.x - overshoot;
        }
        else if (pos > limit.y)
        {
            pos = limit.y + overshoot;
        }
        else
        {
            overshoot = 0;
        }
        return pos;
    }

    /// <summary>
    /// smooth blocks Update for the whole transition. Entering tweens to the shopRotation entry
    /// indexed by Cont.use.pc.pcNum; leaving clears shop at once and tweens back to the start pose.
    /// </summary>
    public virtual IEnumerator Shop(bool v)
    {
        smooth = true;
        if (v)
        {
            iTween.MoveTo(Camera.main.gameObject, shopRotation[Cont.use.pc.pcNum].pos, 0.5f);
            iTween.RotateTo(Camera.main.gameObject, shopRotation[Cont.use.pc.pcNum].rot, 0.5f);
        }
        else
        {
            Cont.use.shop = v;
            ResetCameraPos();
        }
        yield return new WaitForSeconds(0.1f);
        // After 0.1 s the culling mask switches to layers[1] inside the shop and layers[0]
        // outside.
        Camera.main.cullingMask = (int)layers[!v ? 0 : 1];
        yield return new WaitForSeconds(0.4f);
        // These are set after 0.5 s in total, when the tweens have finished, so Update resumes
        // only once the camera has arrived.
        Cont.use.shop = v;
        Cont.use.menu = false;
        smooth = false;
    }

    /// <summary>
    /// Tweens back to startPos and startRot, except that in portrait the scroll axis follows the
    /// player's coordinate.
    /// </summary>
    public virtual void ResetCameraPos()
    {
        iTween.MoveTo(Camera.main.gameObject, new Vector3(!(camScroll == CameraScroll.x && scrollStat) ? startPos.x : Cont.use.player.transform.position.x, startPos.y, !(camScroll == CameraScroll.z && scrollStat) ? startPos.z : Cont.use.player.transform.position.z), 0.5f);
        iTween.RotateTo(Camera.main.gameObject, startRot, 0.5f);
    }

    public virtual void CustomPos(Vector3 t, Vector3 r)
    {
        // Zero for both t and r clears the custom pose and returns to the start; while it is set,
        // customPos stops Update.
        customPos = t != Vector3.zero || r != Vector3.zero;
        if (customPos)
        {
            iTween.MoveTo(Camera.main.gameObject, t, 0.5f);
            iTween.RotateTo(Camera.main.gameObject, r, 0.5f);
        }
        else
        {
            ResetCameraPos();
        }
    }
}
