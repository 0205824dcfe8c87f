/*
 * Shows the player's gold with thousands separators, seeded from DataTable on enable and refreshed
 * through GoldManager.goldUIset until disabled.
 */
using UnityEngine;

public class GoldBar : MonoBehaviour 
{
	public UILabel GoldLabel;

	void OnEnable()
	{
		setGoldUI(Singleton<DataTable>.Instance.Gold);
		GoldManager.goldUIset += setGoldUI;
	}

	void OnDisable()
	{
		GoldManager.goldUIset -= setGoldUI;
	}

	public void setGoldUI(int gold)
	{
		GoldLabel.text = gold.ToString("N0");
	}

	public void chargeBtnClick()
	{
		Singleton<MasterPopUpManager>.Instance.ChargePopOpen();
		AudioController.Play("e_button");
	}
}
