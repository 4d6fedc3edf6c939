/*
 * Drives an Image fill from a 0 to 1 value and sets a Panic flag when the value drops below 0.1:
 * for example, 0.05 sets Panic and 0.1 clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Indicator : MonoBehaviour {

    public Image fill;
    private float value;
    public float Value
    {
        get { return value; }
        set { fill.fillAmount = value; this.value = value;
            if (value < 0.1f)
            {
                Panic = true;
            }
            else
            {
                Panic = false;
            }
        }
    }

    private bool panic;

    public bool Panic
    {
        get { return panic; }

        set {
            if (panic == value) return;

            panic = value;

        }
    }
}
