using UnityEngine;

/// <summary>
/// Back to garage.
/// </summary>
public class BackToGarage : MonoBehaviour {
 
	public GameSceneManager gm;
	public GameObject startPos;
	public GameObject zeroPos;
	public GameObject endScreen;
	public bool ingame;

	// Use this for initialization
	void Start () {
		iTween.MoveTo (gameObject, iTween.Hash ("position", zeroPos.transform.position, "time", 1.0f, "easetype",iTween.EaseType.linear));
	}
 
	/// <summary>
	/// Gos to garage.
	/// </summary>
	/// <param name="status">If set to <c>true</c> status.</param>
	public void GoToGarage(bool status){
		if (status) {
			GarageManager.goToGarage = true;
			if(!ingame){
			gm.Reset ();
			}
			else{
				gm.Reset2();
			}
		} else {
			if(!ingame){
			iTween.MoveTo (gameObject, iTween.Hash ("position", startPos.transform.position, "time", 1.0f, "easetype",iTween.EaseType.linear));
			this.endScreen.SetActive (true);
			}
			else{
				iTween.MoveTo (gameObject, iTween.Hash ("position", startPos.transform.position, "time", 1.0f, "easetype",iTween.EaseType.linear));
				this.gm.ContToPlay();
			}
		}
	}
}
