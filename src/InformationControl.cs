using UnityEngine;

public class InformationControl : MonoBehaviour
{
	//While an object's details are displayed the level takes no answer
	public bool displayPage;
}
