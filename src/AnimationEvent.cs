using UnityEngine;

//애니메이션 실행시 애니메이션 완료후 VoidMethod 함수를 타겟에게 실행....
public class AnimationEvent : MonoBehaviour {
	
	public GameObject target;
	public string VoidMethod;
	
	public AnimationEvent(){}

	/// <summary>
	/// SendMessage needs a receiver, so target must define a method named VoidMethod.
	/// </summary>
	void OnAnimationEnd(){
		if(target != null)
			target.SendMessage(VoidMethod);
	}

	/// <summary>
	/// The method name comes from the animation event's string argument.
	/// </summary>
	void OnAnimationEndP(string method){
		if(target != null)
			target.SendMessage(method);
	}

}
