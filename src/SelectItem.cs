/*
 * A component that holds nothing but a public integer index.
 */
using UnityEngine;

public class SelectItem : MonoBehaviour {

	public int index;

}
