/*
 * Runs the trailer garage screen. On enable it finds the trailer marked current in PlayerData, and
 * the arrow buttons then step one index that selects the preview model in CarList, the PlayerData
 * trailer entry and the KList stat. Those three lists must therefore share one order. The buy
 * button spends Gold on an unbought trailer, or saves and starts the game through MenuController
 * once it is bought.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GarageTrailerMenu : MonoBehaviour {

    public Text MoneyText;
    public Text CostText;
    public Text EngineText;
    public Text BreaksText;
    public Text TiresText;
    public Image CoinSpriteImage;
    public List<GameObject> CarList;
    public List<float> SpeedList;
    public List<float> KList;
    private Button _cheatButton;
    private Button _earn;
    private Button _buyButton;
    private Button _leftButton;
    private Button _rightButton;
    private int _numberCar;
    private int _countCar;

    private PlayerTrailer playerCurrentTrailer;

    private MenuController menu;
    private GarageMenu garageCars;

    private void Init() {
        _countCar = PlayerData.instance.playerTrailers.Length;
        menu = FindObjectOfType<MenuController>();

        _buyButton = transform.Find("buy").GetComponent<Button>();
        _leftButton = transform.Find("Left").GetComponent<Button>();
        _rightButton = transform.Find("Right").GetComponent<Button>();
        _earn = transform.Find("TopMenu/EarnButton").GetComponent<Button>();
        _cheatButton = transform.Find("cheat").GetComponent<Button>();

        _earn.onClick.AddListener(EarnButton);
        _leftButton.onClick.AddListener(() => ClickButtonArrow(0));
        _rightButton.onClick.AddListener(() => ClickButtonArrow(1));
        _buyButton.onClick.AddListener(ClickButtonBuy);
        _cheatButton.onClick.AddListener(ClickButtonCheat);
        _cheatButton.gameObject.SetActive(Debug.isDebugBuild);
    }

    void OnEnable() {
        // A null _leftButton means Init has not run yet, so lookups and listeners are wired only
        // once and clicks never fire twice.
        if(_leftButton == null) { Init(); }

        _countCar = PlayerData.instance.playerTrailers.Length;
        SetInitialCarNumber();
        SetCurrentCar(_numberCar);
        ShowSelectCar();
    }

    private void GiveReward() {
        PlayerData.Gold += 50;
        PlayerData.instance.SaveData();
        MoneyText.text = PlayerData.Gold.ToString();
    }

    void OnDisable() {
        TurnOffAll();
    }

    public void ClickButtonArrow(int direction) {
        if (direction == 0) {
            _numberCar--;
        } else {
            _numberCar++;
        }

        ShowSelectCar();
    }

    private void ShowSelectCar() {

        // The arrows are disabled at the ends, which keeps the index between 0 and _countCar - 1;
        // at index 0 only the right arrow works.
        _leftButton.interactable = _numberCar > 0;
        _rightButton.interactable = _numberCar < _countCar - 1;

        // Browsing also marks this trailer as current in PlayerData and clears the flag on every
        // other trailer.
        SetCurrentCar(_numberCar);
        // Every preview is hidden before one is shown, so only the selected model stays visible.
        TurnOffAll();
        CarList[_numberCar].SetActive(true);

        MoneyText.text = PlayerData.Gold.ToString();
        // An unbought trailer shows its price with the coin icon; an owned one shows the GO label
        // without it.
        if (!playerCurrentTrailer.bought) {
            CostText.text = playerCurrentTrailer.price.ToString();
            CoinSpriteImage.enabled = true;
        } else {
            CostText.text = "GO     ";
            CoinSpriteImage.enabled = false;
        }

        EngineText.text = "SPEED: " + KList[_numberCar];
        BreaksText.text = "BREAKS: " + KList[_numberCar];
        TiresText.text = "TIRES " + KList[_numberCar];

        // If the cached buy button reference is gone, it is looked up again by name; in both cases
        // the button shows only for unbought trailers.
        if (_buyButton) {
            _buyButton.gameObject.SetActive(!PlayerData.instance.playerTrailers[_numberCar].bought);
        }
        else {
            _buyButton = transform.Find("buy").GetComponent<Button>();
            _buyButton.gameObject.SetActive(!PlayerData.instance.playerTrailers[_numberCar].bought);
        }        
    }
          
    public void TurnOffAll() {
        foreach (var car in CarList) {
            car.SetActive(false);
        }
    }

    private void SetInitialCarNumber() {
        // -1 marks that no trailer is flagged current, and the fallback then selects trailer 0 and
        // flags it.
        _numberCar = -1;
        for (int i = 0; i < PlayerData.instance.playerTrailers.Length; i++) {
            if (PlayerData.instance.playerTrailers[i].current) {
                _numberCar = i;
                break;
            }
        }
        if (_numberCar == -1) {
            _numberCar = 0;
            PlayerData.instance.playerTrailers[0].current = true;
        }
    }

    private void SetCurrentCar(int carNumber) {
        playerCurrentTrailer = null;
        for (int i = 0; i < PlayerData.instance.playerTrailers.Length; i++) {
            if (i == carNumber) {
                playerCurrentTrailer = PlayerData.instance.playerTrailers[i];
                PlayerData.instance.playerTrailers[i].current = true;
            } else {
                PlayerData.instance.playerTrailers[i].current = false;
            }
        }
    }

    public void ClickButtonBuy () {
		// An owned trailer saves the selection and starts the game, but only when a MenuController
		// was found.
		if (playerCurrentTrailer.bought) {
			if (menu) {
				PlayerData.instance.SaveData ();
                menu.StartGame ();
			}
		} else if (PlayerData.Gold >= playerCurrentTrailer.price) {
			// The redraw in ShowSelectCar switches the label to GO, because bought is set first;
			// the buy button is then hidden.
			playerCurrentTrailer.bought = true;
			PlayerData.Gold -= playerCurrentTrailer.price;
			PlayerData.instance.SaveData ();
			ShowSelectCar ();
			_buyButton.gameObject.SetActive (false);
		}
	}

    public void ClickButtonCheat() {
        PlayerData.Gold += 10000;
    }
    
    void Update() {      
	}

    public void EarnButton() {
        
    }
}
