/*
 * Shows the heroine's charisma as a fraction of ShopManager.totalCharisma. It refreshes when
 * enabled and on each OnHeroineCharismaChange event while enabled.
 */
using UnityEngine;

public class Charisma : MonoBehaviour
{
    public UIProgressBar progress;
    public UILabel percent;

    public void setCharisma(int charisma)
    {
        float per = (float)charisma / Singleton<ShopManager>.Instance.totalCharisma;
        if (progress != null)
            progress.value = per;    //  프로그레스바: 매력도에 따른 채워지는 퍼센트바
        // The text is truncated and capped at 100, e.g. 45 of 40 gives 112, shown as 100, while
        // the bar gets the uncapped ratio.
        percent.text = Mathf.Min(100, (int)(per * 100)).ToString();
    }


    void OnEnable()
    {
        setCharisma(Singleton<ShopManager>.Instance.HeroineCharisma);
        ShopManager.OnHeroineCharismaChange += setCharisma;
    }

    void OnDisable()
    {
        ShopManager.OnHeroineCharismaChange -= setCharisma;
    }
}
