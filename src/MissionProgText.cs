/*
 * Shows the current mission's progress count and name once at Start and hides itself when
 * missionLevel is 0; the text is not refreshed afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionProgText : MonoBehaviour
{
	public Text text1;

	public Text mission;

	private void Start()
	{
		if (PlayerData.missionLevel == 0)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			this.text1.text = MainConroller.Instance.taskController.progress.ToString();
			// special_names is indexed directly by missionLevel, so it needs an entry for every
			// level used.
			this.mission.text = MainConroller.Instance.taskController.special_names[PlayerData.missionLevel];
		}
	}
}
