/*
 * One priced coin pack in the shop; clicking it raises a static event with its SKU, which
 * BillingMgn uses to start a purchase.
 */
using UnityEngine;

public class shopItem : MonoBehaviour {
    public UITexture monyTexture;
    public UILabel price;
    public UILabel dp;
    public string SKU;

    public delegate void ClickBuyNow(string SKU);
    /// <summary>
    /// Static, so one subscription covers every item.
    /// </summary>
    public static event ClickBuyNow _clickBuyNow;

    public void SetData(string _price, string _sale, string _dp, string _sku,Texture2D _mony)
    {
        price.text = _price;
        monyTexture.mainTexture = _mony;
        dp.text = _dp;
        SKU = _sku;
    }

    private void OnClick()
    {
        _clickBuyNow(SKU);
    }
}
