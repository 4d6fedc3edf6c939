/*
 * Runs a fixed sequence of tutorial steps, each showing a message in a popup and optionally an
 * arrow. It advances on a screen tap or, for steps tied to a real UI element, on that element's
 * button. Show builds the steps and displays the current one; OnClick closes the current step and
 * moves on, and after the last step it hides the tutorial and its window and starts play. A step
 * that points at a UI element borrows it into the tutorial hierarchy and disables the tap handler
 * until its button is pressed, then puts the element back where it was.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour {

    public Text message;

    public RectTransform arrow;
    public RectTransform whale_menu;
    public RectTransform upgrages;
    public RectTransform window;
    public Button clicker;

    public RectTransform popup;

    /// <summary>
    /// Each entry packs an arrow's anchored x and y plus its z rotation. Entries are indexed by
    /// step, so index 0 is never read, since the first step has no arrow.
    /// </summary>
    [Header("pos: x, pos: y, rt: z")]
    public Vector3[] arrow_values;
    public Vector2[] popup_positions;
    public GameObject[] icons;

    List<TutorialStep> steps;

    string[] messages = {
        "Welcome to the Zebra Simulator, now you are officially a zebra. Enjoy!",
        "It’s easy to control your zebra. Use the left joystick to move it left/right or forward/backward.",
        "Use attack button to attack enemies. ", "Use jump button to jump",
        "Use speed button to run faster. This will speed up your zebra for a moment.",
        "You have health indicator, energy and hunger. Your zebra needs to eat, if your hunger indicator is getting low your health will start to decrease. ",
        "Health indicator is very important, if it’s getting low your zebra feels bad, and will die if indicator will get to zero. ",
        "Energy indicator is indicates how strong your zebra now. If it gets low your zebra will be weak and slow. Rest to refill it.",
        "Mind the thirst indicator. You need to find water and drink to refill it. ",
        "For completing missions you will get gold. You can spend gold to upgrade your zebra.",

        "Hit the zebra icon to access main menu",
        "Here you can check all of your parameters and your current mission.",
        "You can also check your babies and companions here.",
        "To make companions you must reach 5th level. To make babies you must reach 10th level.", 
        "In order to make companion or baby you need to find another zebra and hit appropriate button.",
        "Here you can also upgrade your zebra. Earn gold and spend it for upgrades wisely.",

        "Good luck!"

         };

    /// <summary>
    /// Index of the step on screen; steps[i] always carries messages[i].
    /// </summary>
    int step;


    /// <summary>
    /// Where the borrowed UI element came from; ClosePreviousStep restores it. Only one element is
    /// borrowed at a time.
    /// </summary>
    Transform previous_parent;
    int previous_sibling_index;

    /// <summary>
    /// Whether the current mouse press began while clicker was enabled; the release of a press on a
    /// borrowed element's button advances only through that button.
    /// </summary>
    bool press_on_clicker;

    void InitSteps()
    {
        steps = new List<TutorialStep>();
        steps.Add(new TutorialStep() { message = messages[0], show_arrow = false });

        // Steps 1 to 8 use the first popup position and steps from 9 on use the second; steps 0
        // and 11 set none and so sit at the default (0, 0).
        steps.Add(new TutorialStep() { message = messages[1], arrow_value = arrow_values[1], popup_position = popup_positions[0] });
        steps.Add(new TutorialStep() { message = messages[2], arrow_value = arrow_values[2], popup_position = popup_positions[0] });
        steps.Add(new TutorialStep() { message = messages[3], arrow_value = arrow_values[3], popup_position = popup_positions[0] });
        steps.Add(new TutorialStep() { message = messages[4], arrow_value = arrow_values[4], popup_position = popup_positions[0] });
        steps.Add(new TutorialStep() { message = messages[5], arrow_value = arrow_values[5], popup_position = popup_positions[0] });
        steps.Add(new TutorialStep() { message = messages[6], arrow_value = arrow_values[6], popup_position = popup_positions[0] });
        steps.Add(new TutorialStep() { message = messages[7], arrow_value = arrow_values[7], popup_position = popup_positions[0] });
        steps.Add(new TutorialStep() { message = messages[8], arrow_value = arrow_values[8], popup_position = popup_positions[0] });

        steps.Add(new TutorialStep() { message = messages[9], arrow_value = arrow_values[9], popup_position = popup_positions[1] });
       
        steps.Add(new TutorialStep() { message = messages[10], arrow_value = arrow_values[10], refered_object = whale_menu, popup_position = popup_positions[1] });
        steps.Add(new TutorialStep() { message = messages[11], arrow_value = arrow_values[11]});
        steps.Add(new TutorialStep() { message = messages[12], arrow_value = arrow_values[12], popup_position = popup_positions[1] });
        steps.Add(new TutorialStep() { message = messages[13], show_arrow = false, popup_position = popup_positions[1] });
        steps.Add(new TutorialStep() { message = messages[14], show_arrow = false, popup_position = popup_positions[1] });
        steps.Add(new TutorialStep() { message = messages[15], arrow_value = arrow_values[15], refered_object = upgrages, popup_position = popup_positions[1] });
        steps.Add(new TutorialStep() { message = messages[16], show_arrow = false, popup_position = popup_positions[1] });

    }


	// Use this for initialization
	void Start () {

        Show();
    }

    public void Show()
    {
        InitSteps();

        gameObject.SetActive(true);

        ShowStep();
    }

    public void OnClick()
    {
        // ClosePreviousStep must run before the increment because it reads steps[step] to undo the
        // current step.
        ClosePreviousStep();

        step++;


        // With 17 steps, a click on step 16 makes step 17 and ends the tutorial instead of
        // indexing past the list.
        if(step == steps.Count)
        {
            gameObject.SetActive(false);
            window.gameObject.SetActive(false);

            MainConroller.Instance.Play();
            return;
        }

        ShowStep();
    }

    void Update()
    {
        // A mouse-button release advances the tutorial while clicker is enabled, if its press began
        // while clicker was enabled. ShowStep disables clicker for steps with a referenced object,
        // so only that object's button advances those steps, and the release that pressed it
        // (clicker enabled again by ClosePreviousStep) does not advance a second time.
        if (Input.GetMouseButtonDown(0))
        {
            press_on_clicker = clicker.enabled;
        }
        if (Input.GetMouseButtonUp(0) && clicker.enabled && press_on_clicker)
        {
            OnClick();
        }
    }

    void ShowStep()
    {
        var step = steps[this.step];

        message.text = step.message;

        popup.anchoredPosition = step.popup_position;

        arrow.gameObject.SetActive(step.show_arrow);

        

        if(step.show_arrow)
        {
            // For an arrow_value of (120, -40, 90), the arrow moves to anchored position (120,
            // -40) and turns 90 degrees about z.
            arrow.anchoredPosition = step.ArrowPosition;
            arrow.eulerAngles = step.ArrowRotation;
        }

        if(step.icons_parent != null)
        {
            step.icons_parent.SetActive(true);
        }

        if (step.refered_object != null)
        {
            // Parent and sibling index are saved first so the element can return to the same place
            // in its original layout.
            previous_parent = step.refered_object.parent;
            previous_sibling_index = step.refered_object.GetSiblingIndex();
            step.refered_object.SetParent(transform);

            var button = step.refered_object.GetComponent<Button>();
            // Expects a Button on the referenced object. Its click calls OnClick, and
            // ClosePreviousStep removes this listener again.
            button.onClick.AddListener(OnClick);
            clicker.enabled = false;
        }
    }

    void ClosePreviousStep()
    {
        TutorialStep step = steps[this.step];

        if (step.icons_parent != null)
        {
            step.icons_parent.SetActive(false);
        }

        if (step.refered_object != null)
        {
            step.refered_object.SetParent(previous_parent);
            step.refered_object.SetSiblingIndex(previous_sibling_index);

            var button = step.refered_object.GetComponent<Button>();
            button.onClick.RemoveListener(OnClick);

            clicker.enabled = true;


        }
    }

    /// <summary>
    /// Holds the data for one step. arrow_value packs position and rotation, which ArrowPosition
    /// and ArrowRotation split apart.
    /// </summary>
    class TutorialStep
    {
        public RectTransform refered_object;
        public GameObject icons_parent;

        public Vector2 popup_position;

        public string message = string.Empty;

        public Vector3 arrow_value = new Vector3();

        public bool show_arrow = true;

        public Vector2 ArrowPosition
        {
            get
            {
                return new Vector2(arrow_value.x, arrow_value.y);
            }
        }

        public Vector3 ArrowRotation
        {
            get
            {
                return new Vector3(0, 0, arrow_value.z);
            }
        }
    }
}
