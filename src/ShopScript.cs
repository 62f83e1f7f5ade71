using UnityEngine;

public class ShopScript : MonoBehaviour {
	public GameObject[] tabs; //0 skins, 1 hats, 2 tokens

	/// <summary>
	/// Shows the tab with the given index and hides the others.
	/// </summary>
	public void SelectTab(int tab){
		for (int i = 0; i < tabs.Length; i++) {
			tabs [i].SetActive (i == tab);
		}
	}
}
