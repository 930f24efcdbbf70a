/*
 * Shows the main pot amount and hides the whole object when the pot is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPotView : MonoBehaviour 
{

	Text txtChips;

	void Awake() 
	{
		txtChips = transform.Find("Chips Text").GetComponent<Text>();
	}

	void Start () 
	{
	
	}
	
	void Update ()
	{
	
	}

    public ulong Value
    {
        set
        {
            // Write-only: a value of 0 hides the pot, and any other amount is shown as formatted
            // by Utils.GetFormattedNumber.
            if (value == 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
                txtChips.text = Utils.GetFormattedNumber(value);
            }
        }
    }
}
