using UnityEngine;

// 애니메이터를 enable=false 상태로 가지고 있으면 트랜스폼값 초기화가 0으로 냄..
public class AnimatorEnabled : MonoBehaviour {

	public AnimatorEnabled(){}

	/// <summary>
	/// Both methods assume an Animator on this GameObject.
	/// </summary>
	public void AnimatorEnable() {
		GetComponent<Animator>().enabled = true;
	}

	public void AnimatorDisable(){
		GetComponent<Animator>().enabled = false;
	}
}
