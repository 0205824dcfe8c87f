// Stand-in for the Day7 billing SDK (Day7InappManager): every purchase answers unpaid; only a test raises a success.
using System;
using UnityEngine;

public class Day7InappManager : MonoBehaviour
{
    public class Product
    {
        public int product_give_cash;
        public int product_idx;
        public string product_id;
        public double product_cost;
    }

    public static event Action<Product> PurchaseSucceedEvent;

    public void Init()
    {
        Debug.Log("Day7InappManager.Init");
    }

    public void InappPurchase(string sku)
    {
        Debug.Log("Day7InappManager.InappPurchase " + sku + ": unpaid");
    }

    // For tests: a purchase that went through.
    public static void RaisePurchaseSucceeded(Product product)
    {
        if (PurchaseSucceedEvent != null)
            PurchaseSucceedEvent(product);
    }
}
