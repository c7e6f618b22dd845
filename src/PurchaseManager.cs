using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

//When adding new character, must add into Purchase
//manager in inspector. 

[Serializable]
public class ConsumableProduct
{
	public string id;
	public int balance;
	public string virtualCurrencyID;
}

[Serializable]
public class NonConsumableProduct
{
    public string id;
    public CurrencyType currencyType;
    public int price;
    public string virtualCurrencyID;
}

[Serializable]
public class SubscriptionProduct
{
	public string subscriptionID;
	public string productNameAppleSubscription;
	public string productNameGoogleSubscription;
}

[Serializable]
public class VirtualCurrency
{
	public string id;
}

public class PurchaseManager : MonoBehaviour
{
    //Instance of Purchase Manager. Other classes call this to interact with Purchase Manager's methods.
    public static PurchaseManager Instance;

    // List of game objects of Prefab.
    public GameObject[] itemPrefabs;
    
    private ScrollRectSnap chracterScrollRectSnap;
    
    // String identifier to save last selected character.
    private const string last_player_saved = "last_player_saved_";

    // Track last selected character.
    private GameObject lastSelectedCharacterItem;
    
    // To set the color of item (material) after purchase is not complete.
    public Color lockedColor, unlockedColor;
    public Color selectedColor, deselectedColor;
    
    public ItemInfo currentItemInfo;

    //To store every character prefab.
    public List<GameObject> characterLists = new List<GameObject>();

    //To keep track of not purchased item;
    public List<GameObject> notPurchasedItemList = new List<GameObject>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void OnEnable()
    {
        StoreManager.OnStoreInitialized += OnStoreInitialized;
    }

    void Start()
    {
        LoadItems();
    }

    private void OnStoreInitialized()
    {
        StoreManager.OnPurchaseComplete += OnPurchaseComplete;

        if(!StoreManager.IsPurchased("char1")){
            StoreManager.GiveProduct("char1", 1);
        }

        SetLastSavedCharacterToGamePlay();

        //Set banner ad.
        AdService.Instance.Init();
        AdService.CheckToRemoveAd();

        PushNotification.Init();

        Debug.Log("OnStoreInitialized");
    }

    void OnPurchaseComplete(string id, bool success)
    {
		if(id.Equals("VIRTUAL_CURRENCY"))
		{
            SoundManager.Instance.PlaySound(SoundManager.Instance.unlock);
		}

        AdService.CheckToRemoveAd();
        UIGamePlayCurrency.UpdateCurrency(StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        UIPurchasePageCurrency.UpdateCurrency(StoreManager.GetBalance("VIRTUAL_CURRENCY"));
    }

    public void LoadItems()
    {
        characterLists.Clear();

        // Check if must create new items
        if (characterLists.Count == 0)
        {
            // Generate character choices
            int totalItems = itemPrefabs.Length;
            for (int i = 0; i < totalItems; i++)
            {
                // Get item prefabs
                GameObject prefab = itemPrefabs[i];

                characterLists.Add(prefab);
            }
        }

        CheckCharacterItems();
    }

    //Check from list whether user already bought the item.
    public void CheckCharacterItems()
    {
        int totalItems = characterLists.Count;
        for (int i = 0; i < totalItems; i++)
        {
            // Get item prefabs
            GameObject prefab = characterLists[i];

            // Get ItemInfo
            ItemInfo info = prefab.GetComponent<ItemInfo>();

            // Lock the character
            if (!StoreManager.IsPurchased(prefab.name))
            {
                Lock(info);
            }
            else
            {
                Unlock(info);
            }
        }
    }

    // View purchase items
    public void ViewItems(Canvas canvas)
    {
        CheckCharacterItems();

        chracterScrollRectSnap = ScrollRectSnap.Create(characterLists, canvas, new Vector3(1,0.4f,1));
        chracterScrollRectSnap.selectedSize = 1.5f;
        chracterScrollRectSnap.padding.x = 100;
        chracterScrollRectSnap.gameObject.transform.localRotation = Quaternion.Euler(Vect.zero);
        chracterScrollRectSnap.gameObject.transform.localPosition = Vect.zero;
        chracterScrollRectSnap.OnSelect += OnCharacterSelected;

        ShowLastSelectedItem();
    }

    // Event when item is selected.
    void OnCharacterSelected(GameObject item)
    {
        if (item != lastSelectedCharacterItem)
        {
            if (lastSelectedCharacterItem != null)
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.changeItem);
                StopAllCoroutines();
                StartCoroutine(Actions.RotateTo(lastSelectedCharacterItem.GetComponent<ItemInfo>().itemMeshObject, PV.v_0_0_0, 0.2f));
            }

            lastSelectedCharacterItem = item;
            StartCoroutine(Rotate(item.GetComponent<ItemInfo>().itemMeshObject));
            Select(item.GetComponent<ItemInfo>());
        }
    }

    public void Select(ItemInfo info, bool ignoreBuying = true)
    {
        if (StoreManager.IsPurchased(info.gameObject.name))
        {
            if (!IsAlreadySet(info))
            {
                Controllers.self.playerController.SetNewCharacter(info.material);
                SetLastItemName(info.gameObject.name);
			}
        }
        else if (!ignoreBuying)
        {
			if (StoreManager.GetBalance("VIRTUAL_CURRENCY") >= 100)
            {
                StoreManager.Buy(info.gameObject.name);
                Unlock(info);
				SoundManager.Instance.PlaySound(SoundManager.Instance.unlock);
                SetLastItemName(info.gameObject.name);
                Controllers.self.playerController.SetNewCharacter(info.material);
				SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
            }
			else
            {
                UIPurchase.NotEnoughVC();
            }
        }
    }

    // Show last selected item
    public void ShowLastSelectedItem()
    {
        string lastItem = GetLastItemName();
        if (lastItem != string.Empty)
        {
            var v = chracterScrollRectSnap.scrollPanel.transform.localPosition;
            v.x = GetItemXPos(chracterScrollRectSnap, lastItem);
            chracterScrollRectSnap.scrollPanel.transform.localPosition = v;
        }
    }

    // Get item to show on purchase page.
    float GetItemXPos(ScrollRectSnap scrollRectSnap, string id)
    {
        var total = scrollRectSnap.items.Length;
        for (var i = 0; i < total; i++)
        {
            if (scrollRectSnap.items[i].name == id)
                return -(i * scrollRectSnap.padding.x);
        }

        return 0;
    }

    // Get item details.
    ItemInfo GetItem(string id)
    {
        int totalItem = itemPrefabs.Length;
        for (int i = 0; i < totalItem; i++)
        {
            if (itemPrefabs[i].name == id)
                return itemPrefabs[i].GetComponent<ItemInfo>();
        }

        return null;
    }

    void Lock(ItemInfo info)
    {
        info.locker.SetActive(true);
    }

    void Unlock(ItemInfo info)
    {
        info.locker.SetActive(false);
    }

    // Check if item is selected to avoid duplicating the material.
    bool IsAlreadySet(ItemInfo info)
    {
        return info.gameObject.name == GetLastItemName();
    }

    // Set last selected item. Data will be saved if user left the game.
    public void SetLastItemName(string id)
    {
        PlayerPrefs.SetString(last_player_saved, id);
    }

    // Return last selected item.
    string GetLastItemName()
    {
        return PlayerPrefs.GetString(last_player_saved);
    }

    // Rotate an object to look attractive.
    IEnumerator Rotate(GameObject g)
    {
        while (true)
        {
            if (g != null)
            {
                g.transform.Rotate(Vector3.up * 60 * Time.deltaTime, Space.World);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Use to show new character icon at the start of game.
    /// </summary>
    /// <returns></returns>
    public bool IsCharacterAvailable()
    {
        if ((StoreManager.GetBalance("VIRTUAL_CURRENCY") >= 100))
        {
            int totalItem = itemPrefabs.Length;
            for (int i = 0; i < totalItem; i++)
            {
                if (!StoreManager.IsPurchased(itemPrefabs[i].name))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Unlock a random character which the user has not unlock yet.
    /// </summary>
    /// <returns>A random character</returns>
    public ItemInfo UnlockRandomCharacter()
    {
        int totalItem = itemPrefabs.Length;

        notPurchasedItemList.Clear();

        for (int i = 0; i < totalItem; i++)
        {
            if (!StoreManager.IsPurchased(itemPrefabs[i].name))
            {
                notPurchasedItemList.Add(itemPrefabs[i]);
            }
        }

        GameObject chara = notPurchasedItemList[UnityEngine.Random.Range(0, notPurchasedItemList.Count)];
        StoreManager.Buy(chara.name);
        return chara.GetComponent<ItemInfo>();
    }

    /// <summary>
    /// This will be call in game play to set previews selected character.
    /// </summary>
    public void SetLastSavedCharacterToGamePlay()
    {
        ItemInfo item = GetItem(GetLastItemName());
        if (item != null)
        {
            Controllers.self.playerController.SetNewCharacter(item.material);
        }
    }

    /// <summary>
    /// Initialize restore for non-consumable purchases. Called before restoring purchases.
    /// </summary>
    public void InitializeRestorePurchase()
    {
    }

    /// <summary>
    /// Request StoreManager to begin the restore process. Called when "Restore Purchases" is
    /// clicked.
    /// </summary>
    public void RestorePurchase()
    {
        InitializeRestorePurchase();
        StoreManager.Restore();
    }

    /// <summary>
    /// Buys the remove-ad product. Called when "Remove Ad" is clicked.
    /// </summary>
    public void RemoveAd()
    {
        StoreManager.BuyRemoveAd();
    }
}
