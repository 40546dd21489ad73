/*
 * Runs the win panel's buttons: Start looks up three child buttons by path and wires them to
 * handlers that hide the panel, advance to the next level, or load the Menu scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gameWin : MonoBehaviour
{
	private Button close;

	private Button nextLevel;

	private Button home;

	// Use this for initialization
	void Start() {
		close = transform.Find("Image/close").GetComponent<Button>();
		nextLevel = transform.Find("nextLevel").GetComponent<Button>();
		home = transform.Find("home").GetComponent<Button>();
		close.onClick.AddListener(() => {
			closeEvent();
		});
		nextLevel.onClick.AddListener(() => {
			nextLevelEvent();
		});
		home.onClick.AddListener(() => {
			homeEvent();
		});
	}

	public void closeEvent() {
		SoundManager.Instance.playEffect("Button");
		gameObject.SetActive(false);
	}
	public void nextLevelEvent()
	{
		AndroidTool.single.Ad2Func();
		// The key is curLevel plus two as text, so at curLevel 3 it reads "5"; a stored 1 sends
		// play on to that level.
		if (PlayerPrefs.GetInt(""+(GameManager.Instance.curLevel + 2))== 1)
		{
			GameManager.Instance.curLevel++;
			GameManager.Instance.isGameOver = false;
			GameManager.Instance.Index = 0;
			SceneLoader.Instance.loadScene("Main");
		} else{
			SoundManager.Instance.playEffect("Button");
			GameManager.Instance.isCanUpdate = true;
			// Otherwise this press only stores 1 under that key, so a second press takes the
			// branch above.
			PlayerPrefs.SetInt(""+(GameManager.Instance.curLevel + 2),1);
			Debug.Log("zzz关卡  "+(GameManager.Instance.curLevel + 2)+"  赋值成功=="+PlayerPrefs.GetInt(""+(GameManager.Instance.curLevel + 2)));
		}
	}

	public void homeEvent() {
		AndroidTool.single.Ad2Func();
		SoundManager.Instance.playEffect("Button");  
		SceneLoader.Instance.loadScene("Menu");
	}

	// Update is called once per frame
	void Update() {
		
	}
}
