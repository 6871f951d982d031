/*
 * Keeps one persistent instance that registers the products list with Unity IAP, writes store
 * titles and prices into menu answers held by Cont.use, and passes completed purchases to
 * Cont.use.Donate. Start loads per-product counts from PlayerPrefs and calls InitializePurchasing.
 * The store answers through OnInitialized, which starts GetProduct, or through OnInitializeFailed,
 * which retries. BuyProductID calls Cont.use.IgnorePause(true) before a purchase, and
 * ProcessPurchase or OnPurchaseFailed call it with false. Restored and NewGameRestore reapply
 * purchases from receipts and from the loaded counts, reading entries 5, 7, 9 and 10 by fixed
 * index.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
[Serializable]
public class Purchaser : MonoBehaviour, IStoreListener
{
    private IStoreController store;
    private IExtensionProvider provider;
    public ProductClass[] products;
    [NonSerialized]
    public static Purchaser use;
    /// <summary>
    /// One store product. menuNum.x and menuNum.y index the action event and the answer that show
    /// its label, and an x of 0 means no label. prNum names another entry that is hidden when both
    /// prices match, and -1 means no link. save counts purchases.
    /// </summary>
    [Serializable]
    public class ProductClass
    {
        public string name;
        public string id;
        public string[] ids;
        public ProductType type;
        public int donateNum;
        public Product product;
        public int save;
        public string price;
        public Vector2 menuNum;
        public int prNum;
    }

    public virtual IEnumerator Start()
    {
        // Only the first instance survives scene loads; any later copy destroys its own
        // GameObject.
        if ((UnityEngine.Object)Purchaser.use == (UnityEngine.Object)null)
        {
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this.gameObject);
            Purchaser.use = this;
            // Without a genuine, known install the store is never set up, so every BuyProductID
            // call reports an error.
            if (Application.genuineCheckAvailable && Application.genuine && Application.installMode != ApplicationInstallMode.Unknown)
            {
                string saves = PlayerPrefs.GetString("assembly-info");
                int i;
                i = default(int);
                // Each product's count is the single digit at position i*4 of the stored string,
                // so "1000200" gives product 0 a count of 1 and product 1 a count of 2. Reading
                // stops at the end of the string or of products.
                for (; !string.IsNullOrEmpty(saves) && (i < this.products.Length && (i * 4 < saves.Length && !string.IsNullOrEmpty(saves))); i++) this.products[i].save = System.Convert.ToInt32(saves[i * 4].ToString());
                // Waits a single frame, not until Cont.use exists, before initializing.
                if ((UnityEngine.Object)Cont.use == (UnityEngine.Object)null) yield return new WaitForEndOfFrame();
                InitializePurchasing(false);
            }
        }
        else UnityEngine.Object.Destroy((UnityEngine.Object)this.gameObject);
    }

    public virtual void InitializePurchasing(bool force)
    {
        if (this.IsInitialized() && !force) return;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        int index;
        index = default(int);
        // Each entry is registered under GetProductID, so ids[0] takes precedence over id, and an
        // empty ids array falls back to id.
        for (; index < this.products.Length; index++) builder.AddProduct(this.GetProductID(index), this.products[index].type);
        UnityPurchasing.Initialize((IStoreListener)this, builder);
    }

    public virtual void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.store = controller;
        this.provider = extensions;
        this.StartCoroutine(this.GetProduct());
    }

    public virtual IEnumerator GetProduct()
    {
        yield return new WaitForEndOfFrame();
        int i;
        i = default(int);
        i = 0;
        while (i < this.products.Length)
        {
            this.products[i].product = this.store.products.WithID(this.GetProductID(i));
            if (!object.ReferenceEquals(this.products[i].product, null))
            {
                string name = this.products[i].product.metadata.localizedTitle;
                // On Android the title is cut at the first '(', so "Coins (My Game)" becomes
                // "Coins ". Elsewhere a space is appended, so both leave a trailing space before
                // the price.
                if (Application.platform == RuntimePlatform.Android) name = name.Split(new char[] { "("[0] })[0]; else name = name + " ";
                this.products[i].name = name;
                this.products[i].price = this.products[i].product.metadata.localizedPriceString;
                // The label becomes the name plus the bracketed price, e.g. "Coins (0.99)"; a
                // menuNum.x of 0 writes no label.
                if (this.products[i].menuNum.x != 0) Cont.use.actionEvents[(int)this.products[i].menuNum.x].@event.answer[(int)this.products[i].menuNum.y].name = this.products[i].name + "(" + this.products[i].price + ")";
            }
            i += 1;
        }

        i = 0;
        // When an entry's price equals that of the entry at prNum, the linked entry's answer is
        // hidden and its window shrinks by one, but never below 8 through this step.
        for (; i < this.products.Length; i++) if (this.products[i].prNum != -1 && this.products[i].price == this.products[this.products[i].prNum].price)
            {
                if (Cont.use.actionEvents[(int)this.products[this.products[i].prNum].menuNum.x].@event.windowSize > 8) Cont.use.actionEvents[(int)this.products[this.products[i].prNum].menuNum.x].@event.windowSize -= 1;
                Cont.use.actionEvents[(int)this.products[this.products[i].prNum].menuNum.x].@event.answer[(int)this.products[this.products[i].prNum].menuNum.y].hide = true;
            }

        // Two flags in Cont.use.data replace the labels of entries 5 and 10 with localized text,
        // overriding the price labels set above.
        if (Cont.use.data.a[0].s) Cont.use.actionEvents[(int)this.products[5].menuNum.x].@event.answer[(int)this.products[5].menuNum.y].name = Localization.GetText(86);
        if (Cont.use.data.a[1].s) Cont.use.actionEvents[(int)this.products[10].menuNum.x].@event.answer[(int)this.products[10].menuNum.y].name = Localization.GetText(86);
    }

    public virtual void RestorePurchase(int text)
    {
        Debug.Log("Test");
        // Only Apple platforms can restore. The callback calls Restored whatever the result, and a
        // text of 1 asks for a visible message.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            UnityEngine.Purchasing.IAppleExtensions apple = provider.GetExtension<UnityEngine.Purchasing.IAppleExtensions>();
            apple.RestoreTransactions((System.Action<bool>)((result) =>
            {
                this.Restored(text == 1);
            }));
        }
        else if (text == 1) Cont.use.Error("Restore failed.");
    }

    public virtual void Restored(bool text)
    {
        // Needs GetProduct to have filled each product first. It reapplies entries 5 and 10
        // through AnimalBuy, 7 by setting infRevive and reviving a dead player, and 9 by marking a
        // shop item.
        if (this.products[5].product.hasReceipt) Cont.use.AnimalBuy(0, 0);
        if (this.products[7].product.hasReceipt) { Cont.use.data.infRevive = true; if (Cont.use.player.dead) Cont.use.Revil(1); }
        if (this.products[9].product.hasReceipt) { Cont.use.data.shop[5].items[5].s = true; }
        if (this.products[10].product.hasReceipt) Cont.use.AnimalBuy(1, 0);
        if (text)
        {
            this.StartCoroutine(Cont.use.ResetText(1));
            Cont.use.helpText[0] = Localization.GetText(198);
            Cont.use.helpText[1] = "Purshase restored.";
        }
    }

    public virtual void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason: " + error);
        // Every failure schedules another attempt one second later, so the retries never stop.
        this.StartCoroutine(this.RestartInitialization());
    }

    public virtual IEnumerator RestartInitialization()
    {
        yield return new WaitForSeconds(1);
        this.InitializePurchasing(false);
    }

    public virtual bool IsInitialized()
    {
        bool initialized = !object.ReferenceEquals(this.store, null);
        if (initialized)
        {
            initialized = !object.ReferenceEquals(this.provider, null);
        }
        return initialized;
    }

    public virtual IEnumerator NewGameRestore()
    {
        while (!this.IsInitialized())
            yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        int i;
        i = default(int);
        // Donate runs once per product with a positive count, not once for each counted purchase.
        for (; i < this.products.Length; i++) if (this.products[i].save > 0)
            {
                this.StartCoroutine(Cont.use.Donate(this.products[i].donateNum));
                UnityEngine.Debug.Log(this.products[i].name);
            }
    }

    public virtual void BuyProductID(int id)
    {
        if (this.IsInitialized())
        {
            if (!object.ReferenceEquals(this.products[id].product, null) && this.products[id].product.availableToPurchase)
            {
                // Consumables are always bought again. A non-consumable that already has a receipt
                // is restored instead of starting a new purchase.
                if (this.products[id].type == ProductType.Consumable || !this.products[id].product.hasReceipt)
                {
                    Cont.use.IgnorePause(true);
                    this.store.InitiatePurchase(this.products[id].product);
                }
                else this.Restored(true);
            }
            else Cont.use.Error("未购买产品，或未找到或无法购买");
        }
        else
        {
            Cont.use.Error("未初始化.");
        }
    }

    public virtual PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool found;
        found = default(bool);
        int index;
        index = default(int);
        // IDs are compared ordinally against GetProductID, and the loop does not stop at a match,
        // so entries that share an ID are each counted and donated.
        for (; index < this.products.Length; index++) if (String.Equals(args.purchasedProduct.definition.id, this.GetProductID(index), StringComparison.Ordinal))
            {
                this.products[index].save += 1;
                this.StartCoroutine(Cont.use.Donate(this.products[index].donateNum));
                found = true;
            }

        if (!found) Cont.use.Error(string.Format("ProcessFAIL: Product: '{0}'", args.purchasedProduct.definition.id));
        Cont.use.IgnorePause(false);
        // Complete is returned even for an unknown ID, so the store treats every delivered
        // purchase as finished.
        return PurchaseProcessingResult.Complete;
    }

    public virtual void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Every failure reason, a cancellation included, shows the same message.
        Cont.use.Error(Localization.GetText(265) + ": " + Localization.GetText(324));
        Cont.use.IgnorePause(false);
    }

    public virtual string GetProductID(int v) => this.products[v].ids.Length <= 0 ? this.products[v].id : this.products[v].ids[0];
}
