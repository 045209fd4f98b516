/*
 * Has an empty Start, so attaching it changes nothing.
 */
using UnityEngine;

public class OBB_Loader : MonoBehaviour {
	
	void Start () {
	}
}
