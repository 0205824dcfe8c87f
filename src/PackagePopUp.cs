/*
 * Offer popup for a purchasable package, with a checkbox whose state is stored per packageID in
 * DataTable's IsPackageCheck list. StartLayer copies the stored state into the toggle, and the buy
 * button starts an in-app purchase and closes. Closing plays the Close animation before destroying
 * the object.
 */
using UnityEngine;

public class PackagePopUp : BCLayer {
    public static readonly string specialItemID = "101016";
    public UIToggle checkBox;

    public string packageID = string.Empty;
    public string IAP_sku_Android = "package_9999";
    public string IAP_sku_iOS = "ilzzin_package_9999";

    /// <summary>
    /// Turned off while StartLayer assigns checkBox.value, so that if the toggle's change event
    /// calls setCheckbox, the stored list is not rewritten.
    /// </summary>
    bool isUseMethod = true;

    public void setCheckbox(bool value)
    {
        if (isUseMethod)
        {
            // Checked adds packageID to the list and unchecked removes it, so the list holds
            // exactly the packages whose box is ticked.
            if (value)
            {
                Singleton<DataTable>.Instance.IsPackageCheck.addItem(packageID);
            }
            else
            {
                Singleton<DataTable>.Instance.IsPackageCheck.RemoveItem(packageID);
            }
        }
    }

    public void buyBtnClick()
    {
        Singleton<Day7InappManager>.Instance.InappPurchase(IAP_sku_Android);
        EndLayer();
    }

    public override void StartLayer()
    {
        base.StartLayer();
        isUseMethod = false;
        checkBox.value = Singleton<DataTable>.Instance.IsPackageCheck.ContainsItem(packageID);
        isUseMethod = true;
        gameObject.SetActive(true);
    }

    private void Close()
    {
        base.EndLayer();
        Debug.Log("[lego] destroy package");

        Destroy(this.gameObject);
    }

    public override void EndLayer()
    {
        base.GetComponent<Animator>().Play("Close");
        AudioController.Play("e_button");
    }

    public void OnCloseAniEnd()
    {
        Close();
    }
}
