using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GarageMenu : MonoBehaviour {

	public Button Earn;
	public Text MoneyText;
	public Text CostText;
	public Text EngineText;
	public Text BreaksText;
	public Text TiresText;
	public Button LeftButton;
	public Button RightButton;
	public GameObject cheatButton;
	public Image CoinSpriteImage;
	public GameObject CameraGameObject;

	public List<GameObject> CarList;
	public List<float> SpeedList;
	public List<float> KList;// === аппгрейд
	// === Данные по автомобилям игрока - > PlayerData, metod 

	int numberCar;
	int countCar;
	PlayerCar playerCurrentCar;
	MenuController menu;
	GarageTrailerMenu garageTrailers;

	[SerializeField] // === Ссылка на канвас . Нужна для того чтобы отображать управление РСС. если мы в игре по нажатию на кнопку гоу
	GameObject rccCanvas;
	void Start () {
		countCar = PlayerData.instance.playerCars.Length;
		menu = FindObjectOfType<MenuController> ();
	}
	
	void OnEnable () {
		cheatButton.SetActive (Debug.isDebugBuild);
		if (GameManager.instance != null && GameManager.instance.garageButton != null){
			GameManager.instance.garageButton.gameObject.SetActive (false);
		}
		if (CameraGameObject != null) {
			CameraGameObject.SetActive (true);
		}
		countCar = PlayerData.instance.playerCars.Length; // === массив машин игрока то есть записанных в PlayerData
		SetInitialCarNumber ();
		SetCurrentCar (numberCar); // === currentCar автомобиль выбранный игроком
		ShowSelectCar ();
	}
	// === Метод даёт игроку полюбившуюся ему сумму
	void GiveReward(){
		PlayerData.Gold += 50;
		PlayerData.instance.SaveData ();
		MoneyText.text = PlayerData.Gold.ToString ();
	}

	void OnDisable () {
		TurnOffAll ();
	}

	public void ClickButtonArrow(int direction){
		if (direction == 0) {
			numberCar--;
		} else {
			numberCar++;
		}
		ShowSelectCar ();
	}

	void ShowSelectCar(){
		LeftButton.interactable = numberCar > 0;
		RightButton.interactable = numberCar < countCar - 1;

		SetCurrentCar (numberCar);

		TurnOffAll ();
		CarList [numberCar].SetActive (true);
		MoneyText.text = PlayerData.Gold.ToString ();
// === условие если машина не куплена в ворот вывести цену
		if (!playerCurrentCar.bought) { // === Вывести цену на экран
			CostText.text = playerCurrentCar.price.ToString ();
			CoinSpriteImage.enabled = true;
			if (GameManager.instance != null && GameManager.instance.garageButton != null) {
				CoinSpriteImage.transform.parent.gameObject.SetActive (true);
			}
		} else { // === Если машина куплена , то выводим "GO"
			CostText.text = "GO     ";
			CoinSpriteImage.enabled = false;
			if (GameManager.instance != null && GameManager.instance.garageButton != null){
				CoinSpriteImage.transform.parent.gameObject.SetActive (false);
			}
		}
// === вывод характеристик // === Сила двигателя + Улучшение * коэфиц.
		EngineText.text = "SPEED: " + (SpeedList [numberCar] + playerCurrentCar.engineUpgrade * KList[numberCar] * 2);
		BreaksText.text = "BREAKS: " + (playerCurrentCar.brakeUpgrade + 1)*KList[numberCar];
		TiresText.text = "TIRES " + (playerCurrentCar.steerUpgrade + 1)*KList[numberCar];
		
	}

	public void TurnOffAll(){
		if (CarList == null) {

			return;
		}
		foreach (var item in CarList) {
			if (item != null) {
				item.SetActive (false); // === Установил все машины на false , чтобы они не попали в кадр.
			}

		} 
	}
// === Выбор текущей машины. когда при первом запуске записи являются дефолтными
	void SetInitialCarNumber(){
		numberCar = -1;

		for (int i = 0; i < PlayerData.instance.playerCars.Length; i++) {
			if (PlayerData.instance.playerCars [i].current) { // === Берём записи. пробегаемся по массиву playerCars в playerData Сравнивая текущий с i
				numberCar = i;
				break;
			}
		}
// === Сработает, например, при первом запуске. == ставит машину i = 0 
		if (numberCar == -1) {
			numberCar = 0;
			PlayerData.instance.playerCars [0].current = true;
		}
	}

	void SetCurrentCar(int carNumber){
		playerCurrentCar = null;
// === Определяет и запоминает машину, которую выбрали
		for (int i = 0; i < PlayerData.instance.playerCars.Length; i++) {
			if (i == carNumber) { // === если сравнение i совпало с машиной ВЫБРАННОЙ игроком, то 
				playerCurrentCar = PlayerData.instance.playerCars [i];
				PlayerData.instance.playerCars [i].current = true;
			} else { // === если не совпало : сравнения та и не та машина .( ^) то 
				PlayerData.instance.playerCars [i].current = false;
			}
		}
	}

	public void ClickButtonBuy(){
		if (playerCurrentCar.bought) { // === Если машина уже куплена
			if (menu) { // === тот случай когда мы пытаемся начать игру из меню, то есть menu не пустое
				PlayerData.Fuel = playerCurrentCar.tankVolume;
				PlayerData.MaxFuel = playerCurrentCar.MAXTANKVOLUME;
				PlayerData.Durability = playerCurrentCar.durability;
				PlayerData.MaxDurability = playerCurrentCar.MAXDURABILITY;
				menu.StartGame ();
			} else { 
				if(rccCanvas){ // == если канвас НЕ пустой
					rccCanvas.SetActive (true); // === включаем отображение графического управления на экран
				}
				GameManager.instance.ChooseCar (playerCurrentCar.type);
				if (GameManager.instance.garageButton != null) {
					GameManager.instance.garageButton.gameObject.SetActive (true);
				}
				if (CameraGameObject) {
					CameraGameObject.SetActive (false);
				}
				gameObject.SetActive (false);

			}
		} else if (PlayerData.Gold >= playerCurrentCar.price) {
			playerCurrentCar.bought = true;
			PlayerData.Gold -= playerCurrentCar.price; // === Отнимаем от общего количества денег,тк мы покупаем машину
			playerCurrentCar.tankVolume = 100;
			PlayerData.Fuel = 100;
			PlayerData.MaxFuel = 100;
			PlayerData.Durability = 100;
			PlayerData.MaxDurability = 100;
			ShowSelectCar ();
		}
	}

	public void ClickButtonCheat(){
		PlayerData.Gold += 10000;
	}

	void Update () {
		
	}

    public void EarnButton() { }
}
