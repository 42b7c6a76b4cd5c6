/*
 * Shows floating text at a point, then each frame turns it to face the camera and moves it upward.
 * It fades out over the last fade_time seconds and is then returned to the MonoPull Popup pool.
 */
using UnityEngine;
using System.Collections;

public class InGamePopup : MonoBehaviour {
	public TextMesh text;

	public float TTL;
	public float speed;

	private Color color;
	private float special_ttl;
	public float fade_time = 1;
	public void Show (Vector3 point, Color col, string val, float ttl = 0) {
		gameObject.SetActive(true);
		transform.position = point;
		text.color = col;
		text.text = val;
		color = col;
		// A ttl of 0 falls back to the inspector TTL.
		special_ttl = ttl != 0 ? ttl : TTL;
		StartCoroutine("cr_Flash");
		text.GetComponent<Renderer>().sortingOrder = 10;
	}

	IEnumerator cr_Flash () {
		float t = 0;
		Color col = color;
		while (t < special_ttl) {
			yield return null;
			transform.LookAt(Camera.main.transform);
			transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + 180, 0);

			t += Time.deltaTime;

			transform.Translate(0, speed*Time.deltaTime, 0);

			// With special_ttl 3 and fade_time 1, alpha stays at 1 until t is 2, then drops to 0.5
			// at t 2.5.
			col.a = t >= special_ttl - fade_time ? (special_ttl - t)/fade_time : 1;
			text.color = col;
		}

		MonoPull.Instance.Return(gameObject, "Popup");
	}
}
