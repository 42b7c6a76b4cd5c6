using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CrossPromoBanner : MonoBehaviour {
	public bool showOnStart;
	public float delay;
	public bool removeThisApp;

	public string bannerServerURL;

	protected string bannerAppURL; 

	public Image uiBannerImg;

	protected UnityEngine.Canvas CanvasBanner
	{
		get { return transform.GetComponentInParent<Canvas>(); }
	}

	public struct CrossGame
	{
		public string img;
		public string bundle;
		public string iosId;

		public CrossGame (string _img, string _bundle, string _iosId = "")
		{
			img = _img;
			bundle = _bundle;
			iosId = _iosId;
		}

		public string GetUrl()
		{
			return string.Format("market://details?id={0}", bundle);
		}
	}
	public List<CrossGame> tempBase = new List<CrossGame>();

	void Start ()
	{
		if(showOnStart)
			Show();
		else
			delay = -1;
	}

	public void Show()
	{
		StartCoroutine("ShowBanner");
	}

	IEnumerator ShowBanner()
	{
		string platform = "Default";
	#if UNITY_ANDROID
		platform = "android";
	#elif UNITY_IOS
		platform = "ios";
	#endif
		yield return new WaitForSeconds((delay <= 0) ? 0.15f : delay);

		string url = string.Empty;
		url += string.Format(bannerServerURL, GetCompanyName(), platform);

		WWW wwwText = new WWW(url);
		yield return wwwText;
		if(wwwText.text == string.Empty)
			yield break;
		
		Init(wwwText.text);
		wwwText.Dispose();
		if(tempBase.Count == 0)
			yield break;

		int selectId = Random.Range(0, tempBase.Count);
		WWW www = new WWW(tempBase[selectId].img);
		
		yield return www;
		uiBannerImg.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
		www.Dispose();
		CanvasBanner.enabled = true;

		bannerAppURL = tempBase[selectId].GetUrl();

		yield break;
	}

	public void BtnBanner()
	{
		Debug.Log ("OPEN "+bannerAppURL);
		Application.OpenURL(bannerAppURL);
		CanvasBanner.enabled = false;
	}


	private void Init(string _txtFile)
	{
		tempBase = new List<CrossGame>();
		
		string[] rows = _txtFile.Split(new char[]{'\r', '\n'});
		for(int k = 0; k< rows.Length; k++)
		{		
			if(rows[k] != string.Empty)
			{
				string[] element = rows[k].Split(new char[]{';', ','});

				tempBase.Add(new CrossGame(element[0], element[1], (element.Length <= 2) ? string.Empty : element[2]));
			}
		}
		
		RemoveThis();
	}

	void RemoveThis()
	{
		if(removeThisApp)
		{
			string bundle = Application.identifier.ToLower();
			for(int i = 0; i < tempBase.Count; i++)
			{
				if(tempBase[i].bundle.Equals(bundle))
				{
					tempBase.Remove(tempBase[i]);
					break;
				}
			} 
		}
	}

	public string GetCompanyName()
	{
		return Application.identifier.Split('.')[1];
	}
}
