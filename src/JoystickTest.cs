/*
 * Draws a touch joystick with IMGUI. A press places the pad under the pointer, and dragging moves
 * the stick, limited to radius. speed then holds axes from -1 to 1. JoyXY adds WASD to speed
 * through the static joy instance, which Start sets, and Off and On gate all of it.
 */
using UnityEngine;

public class JoystickTest : MonoBehaviour {
	public Texture areaJ;
	public Texture stickJ;
	public bool show;
	public float radius;
	Rect rectArea;
	Rect rectStick;
	Vector2 centr;
	Vector2 tempStickPos;
	Vector2 speed;

	public bool joyActive = true;

	public static JoystickTest joy;

	public string coord = "";

	// Use this for initialization
	void Start () {
		joy = this;

		enabled = true;
		// On an 800-pixel-tall screen, the pad is 200, the stick is 100 and the radius is 100.
		rectArea = new Rect(0, 0, Screen.height/4, Screen.height/4);//одного размера
		rectStick = new Rect(0, 0, Screen.height/8, Screen.height/8);//одного размера
		radius =Screen.height/8;
	}
	void OnGUI(){
		if(show && joyActive){
		GUI.DrawTexture(rectArea, areaJ);
		GUI.DrawTexture(rectStick, stickJ);
		}
	}

	public static Vector2 JoyXY()
	{
		if (joy.joyActive)
		{
			// Joystick and keys add up, so speed.y 0.6 with W held gives 1.6. Returns zero while
			// the joystick is off.
			return joy.speed + new Vector2((Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0), (Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0));
		}

		return Vector2.zero;
	}


	public static JoystickTest Off()
    {
		joy.joyActive = false;
		return joy;
	}

	public static void On()
    {
		joy.joyActive = true;
	}

	public  void UpdateC(){
		if(Input.GetMouseButtonDown(0)) {
			float x=Input.mousePosition.x;
			float y=Screen.height - Input.mousePosition.y;
			rectArea.x = x - radius;
			rectArea.y = y - radius;
			// Pressing at x 300 gives the pad x 200 and the stick x 250, so the stick sits centred
			// in the pad.
			rectStick.x = rectArea.x + radius/2;
			rectStick.y = rectArea.y + radius/2;
			tempStickPos.x=rectStick.x;
			tempStickPos.y=rectStick.y;
			centr.x=x;
			// GUI y runs from the top, but centr.y keeps the raw mouse y, which runs from the
			// bottom.
			centr.y=Input.mousePosition.y;
			show=true;
		}
		if(Input.GetMouseButton(0)){
			Vector2 newPos;
			newPos.x=tempStickPos.x-(centr.x-Input.mousePosition.x);
			newPos.y=tempStickPos.y+(centr.y-Input.mousePosition.y);
			// Speed is taken from the stick rectangle placed on the previous frame. Moving right
			// or up on screen gives positive values.
			speed.x=(tempStickPos.x-rectStick.x)/-radius;
			speed.y=(tempStickPos.y-rectStick.y)/radius;
			if(speed.x<-1){speed.x=-1;}
			if(speed.x>1){speed.x=1;}
			if(speed.y<-1){speed.y=-1;}
			if(speed.y>1){speed.y=1;}
			float distance=Vector2.Distance(centr,new Vector2(Input.mousePosition.x,Input.mousePosition.y));
					// Past the radius, the stick is pinned to the circle edge in the drag
					// direction.
					if(distance>radius){

						Vector2 delt=(centr-new Vector2(Input.mousePosition.x,Input.mousePosition.y)).normalized*radius;
						rectStick.x=tempStickPos.x-delt.x;
						rectStick.y=tempStickPos.y+delt.y;
					}else{
							rectStick.x=newPos.x;
							rectStick.y=newPos.y;
					}
			
		}
		if(Input.GetMouseButtonUp(0)){
			speed=Vector2.zero;
			show=false;
		}
	}
}
