/*
 * Stores one public integer on a GameObject, set in the inspector or by code.
 */
using UnityEngine;

public class valueBox : MonoBehaviour
{
	public int num;
}
