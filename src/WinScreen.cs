/*
 * Victory screen: Show pauses the game and displays the reward, and AE_ShowMoney counts the number
 * up from zero over one second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour
{
    public Text money;
    public Animator anim;
    private int reward;
    float money_anim_time = 1.0f;

    [ContextMenu("Show")]
    public void Show(int reward)
    {
        MainConroller.Instance.Pause();
        gameObject.SetActive(true);
        AudioM.PlayA("event");
        this.reward = reward;
        money.text = reward.ToString();
    }

    public void AE_ShowMoney()
    {
        StartCoroutine("cr_MoneyTick");
    }

    IEnumerator cr_MoneyTick()
    {
        float t = 0f;
        int val_at_tick = 0;
        while (t < money_anim_time)
        {
            float percent = t / money_anim_time;
            val_at_tick = (int)(reward * percent);
            money.text = val_at_tick.ToString();
            // Unscaled time keeps the count running whatever Time.timeScale is. With a reward of
            // 200, t = 0.5 shows 100, and the line after the loop sets the exact value.
            t += Time.unscaledDeltaTime;
            yield return null;
        }
        money.text = reward.ToString();
    }
}
