/*
 * Runs a dealer screen where gold buys pigs, two per purchase at 50 gold, and selling pays 50 per
 * pig; the gold label follows PlayerData.GoldChanged while the screen is enabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Dealer : MonoBehaviour
{
    public Button pigsButton;
    public Button homeButton;
    public Button earnButton;
    public Text moneyText;
    public Text pigsPriceText;

    private const float FERTILIZER_UNIT_VALUE = 0.3f;
    private const float SEEDS_UNIT_VALUE = 0.2f;

    private void Start()
    {
        // Closing the dealer hides this object before resuming play through GameManager.
        homeButton.onClick.AddListener(delegate
        {
            gameObject.SetActive(false);

            GameManager.instance.rccCanvas.SetActive(true);
            GameManager.instance.Play();
        });

        pigsButton.onClick.AddListener(BuyPigs);
    }

    void GiveReward() {
        PlayerData.Gold += 50;
        moneyText.text = PlayerData.Gold.ToString ();
    }

    void Update() {

    }

    public void EarnButton() {
	}

    /// <summary>
    /// Clears the earn listeners before adding one so repeated enables don't stack handlers, then
    /// fills the labels at once instead of waiting for GoldChanged.
    /// </summary>
    void OnEnable() {
        pigsButton.interactable = true;
        earnButton.onClick.RemoveAllListeners();
        earnButton.onClick.AddListener(EarnButton);
        PlayerData.GoldChanged += ChangeMoneyText;
        ChangeMoneyText();
    }

    void OnDisable() {
        PlayerData.GoldChanged -= ChangeMoneyText;
    }

    private void ChangeMoneyText() { 

            moneyText.text = PlayerData.Gold.ToString ();
        pigsPriceText.text = GetPrice(Products.Pigs).ToString();
    }

    /// <summary>
    /// Only Pigs has a price, 50; any other product returns 0.
    /// </summary>
    public int GetPrice(Products product)
    { 
        switch (product)
        {
            case Products.Pigs:

                Debug.Log("Pigs dealer");
              PlayerTrailer s =  PlayerData.instance.playerTrailers.FirstOrDefault((i) => i.type == TraktorInstrumentType.PricepContainer);

                return 50;

        }
        return 0;
        

        
    }

  
    /// <summary>
    /// Needs at least 50 gold; each purchase takes 50 and adds two pigs to the PigsPricep in the
    /// scene, so starting from empty the second purchase reaches four.
    /// </summary>
    private void BuyPigs()
    {
        if (PlayerData.Gold >= GetPrice(Products.Pigs)) {
			EventCounter.instance.Counter += 1;

        PlayerTrailer s = PlayerData.instance.playerTrailers.FirstOrDefault((i) => i.type == TraktorInstrumentType.PricepContainer);

        int price = GetPrice(Products.Pigs);

        PlayerData.Gold -= price;
            PigsPricep p =  FindObjectOfType<PigsPricep>();
            p.PigsCount += 2;
            Debug.Log("BuyPigs");

            // With a task controller present, exactly four pigs closes the dealer, shows rccCanvas
            // and resumes play.
            if(GameManager.instance.taskController && p.PigsCount == 4)
            {
                // return to start cow-mode for cow delivery task
                gameObject.SetActive(false);
                GameManager.instance.rccCanvas.SetActive(true);
                GameManager.instance.Play();

                Debug.Log("GameManager.instance.rccCanvas.SetActive (true);");

            }
            



        }
        else
        {
            GameManager.instance.popupInfo.Show ("资金不够");
        }     
    }

    /// <summary>
    /// Pays the pig price for every pig held, so four pigs give 200 gold, then sets the count to
    /// zero.
    /// </summary>
    public void SellPigs() {
        int price = GetPrice(Products.Pigs);
        PigsPricep p = FindObjectOfType<PigsPricep>();
        PlayerData.Gold += price * p.PigsCount;
        p.PigsCount = 0;
    }
}
