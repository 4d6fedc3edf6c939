/*
 * Alternates a Light between color0 and color1 on a countdown: first after 7 seconds, then every
 * 10. redLight records which colour is showing, and traffic waypoints read it.
 */
using UnityEngine;

public class TrafficLight : MonoBehaviour
{
	public float Timer;

	public float coolDown;

	public Color color0;

	public Color color1;

	public bool redLight;

	private void Awake()
	{
		base.GetComponent<Light>().color = this.color0;
		this.Timer = 7f;
	}
	private void Update()
	{
		if (this.Timer > 0f)
		{
			this.Timer -= Time.deltaTime;
		}
		// Clamping to exactly 0 lets the equality test below fire on the frame the countdown
		// passes zero.
		if (this.Timer < 0f)
		{
			this.Timer = 0f;
		}
		if (this.Timer == 0f)
		{
			this.changeColour();
		}
	}
	public void changeColour()
	{
		if (redLight)
		{
			base.GetComponent<Light>().color = color1;
			redLight = false;
			
		}
		else
		{
			base.GetComponent<Light>().color = this.color0;
			redLight = true;
		}
		this.Timer = 10f;

		
	}
	public TrafficLight()
	{
		color0 = Color.red;
		color1 = Color.green;
		redLight = true;
	}
}
