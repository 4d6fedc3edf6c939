/*
 * Static pointer state for a world-space GUI, picked by raycasting from a dedicated camera. Awake
 * resets TouchPad, so the mouse path is taken unless something sets it later. ButtonPick raycasts
 * the touch or mouse position and stores the hit collider's name and positions in static fields.
 * It turns a press followed by a release into a butt value of 1 for a single call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    public static string button = null;
    /// <summary>
    /// Click is 1 while a press has hit a collider; butt is 1 for the single call after that press
    /// is released.
    /// </summary>
    public static int Click;
    public static int butt;
    public static float x;
    public static float y;

    public static float x1;
    public static float y1;

    public static bool TouchPad;

    void Awake()
    {
        TouchPad = false;
    }

    public static void ButtonPick(Camera GUICam, int mode)
    {

        if (TouchPad == true)
        {
            if (mode == 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                    {
                        RaycastHit hit;
                        Ray ray = GUICam.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, -100));
                        Physics.Raycast(ray, out hit);

                        // With several active touches, the last one that hits overwrites the
                        // earlier ones.
                        if (hit.collider != null)
                        {
                            x = hit.point.x;
                            y = hit.point.y;

                            x1 = hit.collider.transform.position.x;
                            y1 = hit.collider.transform.position.y;

                            button = hit.collider.name;
                            if (Click == 0) Click = 1;
                        }
                    }
                    else
                    {
                        // A press over a collider sets Click to 1; the release call sets butt to 1
                        // and Click to 0; the next call clears button and butt.
                        if (Click == 1)
                        {
                            butt = 1;
                            Click = 0;
                        }
                        else
                        {
                            button = null;
                            butt = 0;
                        }
                    }
                }
            }
        }
        else
        {
            if(mode == 0) {
                if (Input.GetMouseButton(0))
                {

                    RaycastHit hit;
                    Ray ray = GUICam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -100));
                    Physics.Raycast(ray, out hit);

                    if (hit.collider != null)
                    {
                        x = hit.point.x;
                        y = hit.point.y;

                        x1 = hit.collider.transform.position.x;
                        y1 = hit.collider.transform.position.y;

                        button = hit.collider.name;
                        if (Click == 0) Click = 1;


                    }



                }
                else
                {
                    // Same release handling as the touch path.
                    if (Click == 1)
                    {
                        butt = 1;
                        Click = 0;
                    }
                    else
                    {
                        button = null;
                        butt = 0;
                    }
                }
            }
            else
            {

                // Any mode other than 0 tracks the mouse hit point whether or not a button is
                // held; with no hit, the default RaycastHit gives a point at zero.
                RaycastHit hit;
                Ray ray = GUICam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -100));
                Physics.Raycast(ray, out hit);
                x = hit.point.x;
                y = hit.point.y;
            }
        }
    }

}
