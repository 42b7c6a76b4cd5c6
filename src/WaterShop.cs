/*
 * Runs the water shop panel. Opening it refreshes the gold and price texts, which then stay
 * current through PlayerData's gold event while the panel is enabled. Buying water charges the
 * price only when the trailer is not full, fills it, closes the panel and resumes play. The home
 * button closes the panel and resumes play without buying.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class WaterShop : MonoBehaviour
{
    public Button waterButton;
    public Button homeButton;
    public Button earnButton;
    public Text moneyText;
    public Text pigsPriceText;
    private const float FERTILIZER_UNIT_VALUE = .3f;
    private const float SEEDS_UNIT_VALUE = .2f;


    void Start()
    {
        homeButton.onClick.AddListener(delegate
        {
            gameObject.SetActive(false);
            GameManager.instance.rccCanvas.SetActive(true);
            GameManager.instance.Play();
        });
        waterButton.onClick.AddListener(BuyWater);
    }


    private void GiveReward()
    {
        PlayerData.Gold += 50;
        moneyText.text = PlayerData.Gold.ToString(); // UPDATE MONEY
    }

    void Update()
    {
    }

    public void EarnButton()
    {
        
    }

    /// <summary>
    /// The earn button's listeners are cleared before one is added, so enabling the panel
    /// repeatedly does not stack calls.
    /// </summary>
    void OnEnable()
    {
        waterButton.interactable = true;
        earnButton.onClick.RemoveAllListeners();
        earnButton.onClick.AddListener(delegate { EarnButton(); });

        // Subscribed here and removed in OnDisable, so a hidden panel does not react to gold
        // changes.
        PlayerData.GoldChanged += ChangeMoneyText;
        ChangeMoneyText();
    }

    void OnDisable()
    {
        PlayerData.GoldChanged -= ChangeMoneyText;
    }

    void ChangeMoneyText()
    {
        moneyText.text = PlayerData.Gold.ToString();
        pigsPriceText.text = GetPrice(Products.Water).ToString();
    }

    /// <summary>
    /// Water always costs 50; every other product costs 0.
    /// </summary>
    public int GetPrice(Products product)
    {
        switch (product)
        {
            case Products.Water:
                {
                    var pricep = PlayerData.instance.playerTrailers.FirstOrDefault(i => i.type == TraktorInstrumentType.WaterPricep);
                    return 50;

                }
            default:
                return 0;
        }
    }

    private void BuyWater()
    {
        // When gold falls short, only a popup shows and the panel stays open.
        if (PlayerData.Gold >= GetPrice(Products.Water))
        {
            var waterPricep = FindObjectOfType<WaterPricep>();
            // A full trailer is not charged and shows a popup, yet the panel still closes and play
            // resumes below.
            if (!waterPricep.full)
            {
                EventCounter.instance.Counter++;
                var waterTrailer = PlayerData.instance.playerTrailers.FirstOrDefault(i => i.type == TraktorInstrumentType.WaterPricep);

                int cost = GetPrice(Products.Water);

                PlayerData.Gold -= cost;

                waterPricep.FillingLevel = 100;

            }
            else
            {
                GameManager.instance.popupInfo.Show("ˮ������");
            }

            waterPricep.FillingLevel = 100;
            gameObject.SetActive(false);
            GameManager.instance.rccCanvas.SetActive(true);
            GameManager.instance.Play();

        }
        else
        {
            GameManager.instance.popupInfo.Show("��Ҳ�����");
        }
    }
}
