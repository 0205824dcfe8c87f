/*
 * Only holds inspector fields: a sprite renderer and two path strings.
 */
using UnityEngine;
using BestHTTP;

public class AssetBDTest : MonoBehaviour {

	public SpriteRenderer sp;
	public string devicePath = string.Empty;
	public string webPath = "http://wwwwwwwwww";


	public AssetBDTest (){
	}
}
