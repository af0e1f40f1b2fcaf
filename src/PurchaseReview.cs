/*
 * Unity component whose Start method runs no code.
 */
using UnityEngine;

public class PurchaseReview : MonoBehaviour {
	
	void Start () {
    }

}
