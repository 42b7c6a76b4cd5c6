/*
 * Shop screen that sells feed for gold. While enabled it shows the gold total and feed price,
 * refreshed through PlayerData.GoldChanged. Buying deducts the price, fills the container trailer
 * to capacity and shows a feed package on the Pricep object. When a task controller exists, buying
 * also closes the shop and resumes play. The home button returns to play the same way without
 * buying.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    private const float FERTILIZER_UNIT_VALUE = 0.3f;

    private const float SEEDS_UNIT_VALUE = 0.2f;
    public Button feedButton;
    public Button homeButton;
    public Button earnButton;
    public Text moneyText;
    public Text feedPriceText;

    private void Start()
    {
        homeButton.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            GameManager.instance.rccCanvas.SetActive(true);
            GameManager.instance.Play();
        });

        feedButton.onClick.AddListener(BuyFeed);
    }

    private void GiveReward()
    {
        PlayerData.Gold+=50;
        moneyText.text = PlayerData.Gold.ToString();
    }

    private void Update()
    {
    }
    public void EarnButton()
    {
    }

    /// <summary>
    /// Clearing earnButton listeners first keeps repeated enables from stacking duplicate
    /// EarnButton handlers; the feed button is re-enabled on each visit.
    /// </summary>
    private void OnEnable()
    {
        feedButton.interactable = true;
        earnButton.onClick.RemoveAllListeners();
        earnButton.onClick.AddListener(EarnButton);
        PlayerData.GoldChanged += ChangeMoneyText;
        ChangeMoneyText();
    }

    private void OnDisable()
    {
        // Pairs with the OnEnable subscription so a disabled shop stops updating its texts.
        PlayerData.GoldChanged -= ChangeMoneyText;
    }

    private void ChangeMoneyText()
    {
        moneyText.text = PlayerData.Gold.ToString();
        feedPriceText.text = GetPrice(Products.Feed).ToString();

    }

    /// <summary>
    /// Feed costs a fixed 50 gold; every other product returns 0.
    /// </summary>
    public int GetPrice(Products product)
    {
        if (product == Products.Feed) {
            var trailer = PlayerData.instance.playerTrailers.FirstOrDefault(i => i.type == TraktorInstrumentType.PricepContainer);
            return 50;
        }
        return 0;
    }

    private void BuyFeed()
    {
        // Example: with 40 gold the check fails against 50 and only the popup notice appears.
        if (PlayerData.Gold >= GetPrice(Products.Feed)) {
            EventCounter.instance.Counter++;
            var trailer = PlayerData.instance.playerTrailers.FirstOrDefault(i => i.type == TraktorInstrumentType.PricepContainer);

            var price = GetPrice(Products.Feed);

            PlayerData.Gold -= price;
            trailer.Capacity = trailer.MaxCapacity;
            Pricep pricep = FindObjectOfType<Pricep>();
            pricep.feedPackage.SetActive(true);
            pricep.feedPackage.GetComponent<Rigidbody>().isKinematic = true;
            pricep.FeedCount++;
            pricep.full = true;
            // Stays disabled after one purchase until the shop is enabled again.
            feedButton.interactable = false;

            Debug.Log("BuyFeed");

            if (GameManager.instance.taskController) {
                gameObject.SetActive(false);
                GameManager.instance.rccCanvas.SetActive(true);
                GameManager.instance.Play();
                Debug.Log("GameManager.instance.rccCanvas.SetActive (true);");
                GameManager.instance.taskController.FeedBought++;
            }
        } else
            GameManager.instance.popupInfo.Show("Не хватает средств");
    }
}
