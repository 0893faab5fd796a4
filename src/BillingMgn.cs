/*
 * Runs an Android in-app coin shop. Start connects the billing client, a successful setup requests
 * product details, and the details callback fills two NGUI grids with shop items and consumes any
 * owned purchases. Consuming a purchase credits the coin amount read from its SKU. A buy click on
 * any shop item starts a purchase, and a successful purchase requests details again, which leads
 * to the consume step and the coin credit. The wait panel stays up while a purchase or a product
 * load is in progress.
 */
using UnityEngine;
using System.Collections.Generic;
using SA.Common.Pattern;

public class BillingMgn : MonoBehaviour
{
    [Header("Wait Panel")]
    public GameObject waitPanel;

    [Header("Shop GRID")]
    public GameObject _GRID1;
    public GameObject _GRID2;
    public GameObject ShopItem;
    public GameObject shopWindow;
    
    public List<Texture2D> moneys;


    void OnEnable()
    {
        // Listeners are attached only on Android, matching the removals in OnDisable, so each
        // enable adds one set of handlers.
        if (Application.platform == RuntimePlatform.Android)
        {
            var im = Singleton<ImmersiveMode>.Instance;
            im.EnableImmersiveMode();
            
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += _ActionBillingSetupFinished;
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += _ActionRetrieveProducsFinished;
            AndroidInAppPurchaseManager.ActionProductPurchased += _ActionProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed += _ActionProductConsumed;

            shopItem._clickBuyNow += ShopItem__clickBuyNow;
        }
    }

    void OnDisable()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidInAppPurchaseManager.ActionBillingSetupFinished -= _ActionBillingSetupFinished;
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= _ActionRetrieveProducsFinished;
            AndroidInAppPurchaseManager.ActionProductPurchased -= _ActionProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed -= _ActionProductConsumed;

            shopItem._clickBuyNow -= ShopItem__clickBuyNow;
        }
    }


   

    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidInAppPurchaseManager.Client.Connect();
        }
    }

    /// <summary>
    /// Coins are the SKU's characters after the fifth, read as an integer, so a SKU like "abcde250"
    /// gives 250; a SKU of five or fewer characters, or a non-numeric tail, throws.
    /// </summary>
    int cropCoin(string SKU)
    {
        string c = SKU.Substring(5);
        return System.Convert.ToInt32(c);
    }

    void _ActionProductConsumed(BillingResult obj)
    {
        // The panel is hidden whether or not the consume succeeded; coins and the analytics event
        // follow only on success.
        waitPanel.SetActive(false);
        if (obj.IsSuccess)
        {
            int Coin = cropCoin(obj.Purchase.SKU);
            MyPrefab.addCoin(Coin);
            SA.Analytics.Google.Manager.Client.SendEventHit("Billing", "BUYNOW", obj.Purchase.SKU, -1, false);
        }
    }


    void _ActionBillingSetupFinished(BillingResult obj)
    {
        if (obj.IsSuccess)
        {
            // Success leads straight to the product request; failure shows the message in a native
            // dialog.
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }
        else
        {
            AndroidMessage.Create("Billing Error", obj.Message);
        }

    }

    void _ActionRetrieveProducsFinished(BillingResult obj)
    {
        if (obj.IsSuccess)
        {
            int i = 0;
            int imno = 0;
            // Grid layout is paused while items are added, then both grids are re-enabled with
            // smooth animation off.
            _GRID1.GetComponent<UIGrid>().enabled = false;
            _GRID2.GetComponent<UIGrid>().enabled = false;
            foreach (var tpl in AndroidInAppPurchaseManager.Client.Inventory.Products)
            {
                // The first four products go to the first grid, all using moneys[0]. From the
                // fifth on, products go to the second grid using moneys[0], moneys[1] and so on,
                // so moneys needs at least one entry and at least as many entries as there are
                // products beyond the fourth.
                if (i >= 4)
                {
                    tpl.Texture = moneys[imno++];
                    AddShopItem2(tpl);
                }
                else
                {
                    tpl.Texture = moneys[imno];
                    AddShopItem(tpl);
                }
                i++;
            }
            
            // Each purchase still held is consumed, which turns it into coins through
            // _ActionProductConsumed.
            foreach (var p in AndroidInAppPurchaseManager.Client.Inventory.Purchases)
            {
                AndroidInAppPurchaseManager.Client.Consume(p.SKU);
            }

            _GRID1.GetComponent<UIGrid>().enabled = true;
            _GRID1.GetComponent<UIGrid>().animateSmoothly = false;
            _GRID2.GetComponent<UIGrid>().enabled = true;
            _GRID2.GetComponent<UIGrid>().animateSmoothly = false;

            waitPanel.SetActive(false);
        }
        else
        {
            AndroidMessage.Create("Retrive error", obj.Message);
        }
    }

    void _ActionProductPurchased(BillingResult obj)
    {
        if (obj.IsSuccess)
        {
            // A purchase is credited by reloading details, whose callback consumes it.
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }
        else
        {
            waitPanel.SetActive(false);
        }

    }

    public void clickTestPurchase()
    {
        // Buys the first listed product and raises the wait panel; the inventory must hold at
        // least one product.
        AndroidInAppPurchaseManager.Client.Purchase(AndroidInAppPurchaseManager.Client.Inventory.Products[0].SKU);
        waitPanel.SetActive(true);
    }


    void AddShopItem(GoogleProductTemplate product)
    {
        GameObject _item = Instantiate(ShopItem) as GameObject;
        // Each item is parented under the grid with the grid's layer, unit scale and zero
        // position, so the grid places it; the price label joins price and currency code, and the
        // sale text is empty.
        _item.transform.parent = _GRID1.transform;
        _item.layer = _GRID1.layer;
        _item.transform.localScale = new Vector3(1, 1, 1);
        _item.transform.localPosition = Vector3.zero;
        _item.GetComponent<shopItem>().SetData(product.Price.ToString() + product.PriceCurrencyCode, string.Empty, product.Description, product.SKU,product.Texture);
        
    }

    void AddShopItem2(GoogleProductTemplate product)
    {
        GameObject _item = Instantiate(ShopItem) as GameObject;
        _item.transform.parent = _GRID2.transform;
        _item.layer = _GRID2.layer;
        _item.transform.localScale = new Vector3(1, 1, 1);
        _item.transform.localPosition = Vector3.zero;
        _item.GetComponent<shopItem>().SetData(product.Price.ToString() + product.PriceCurrencyCode, string.Empty, product.Description, product.SKU, product.Texture);
    }

    /// <summary>
    /// Closes the shop and shows the wait panel before starting the purchase of the clicked SKU.
    /// </summary>
    void ShopItem__clickBuyNow(string SKU)
    {
        shopWindow.SetActive(false);
        waitPanel.SetActive(true);
        AndroidInAppPurchaseManager.Client.Purchase(SKU);
    }

    public void closeShop()
    {
        shopWindow.SetActive(false);
    }

    public void OpenShopWindow()
    {
        shopWindow.SetActive(true);
    }
}
