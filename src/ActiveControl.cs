/*
 * Exposes public methods that switch this object's active state or destroy it, for event hookups.
 */
using UnityEngine;

public class ActiveControl : MonoBehaviour {
	public ActiveControl(){}
	public void setActiveTrue(){
		gameObject.SetActive(true);
	}
	public void setActiveFalse(){
		gameObject.SetActive(false);
	}
	public void setActive(bool value){
		gameObject.SetActive(value);
	}
	public void Destroy(){
		Destroy(gameObject);
	}
}
