/*
 * Shows one of seven color markers: the one matching the player's favorite color code. Start
 * applies the code stored on Me.Instance, and SetColor can be called again to change the marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class FavColorArea : MonoBehaviour {

    public GameObject Red;
    public GameObject Yellow;
    public GameObject Green;
    public GameObject Blue;
    public GameObject Pink;
    public GameObject White;
    public GameObject Black;

	// Use this for initialization
	void Start () {
        SetColor(Me.Instance.getColor());
	}

	public void SetColor(string color){

        Debug.Log("FavColorArea SetColor");
            
        // All markers are hidden first. A null or unknown code therefore shows none, and a
        // repeated call never leaves an earlier marker visible.
        Red.SetActive(false);
        Yellow.SetActive(false);
        Green.SetActive(false);
        Blue.SetActive(false);
        Pink.SetActive(false);
        White.SetActive(false);
        Black.SetActive(false);
        if (color != null)
        {
            // Codes "1" to "7" become indexes 0 to 6. For example, "6" gives 5, which shows Black,
            // and "7" gives 6, which shows White.
            var colorCase = new Dictionary<string, int>(){
            {"1",0},
            {"2",1},
            {"3",2},
            {"4",3},
            {"5",4},
            {"6",5},
            {"7",6},
            };

            int colorExn;

            if (colorCase.TryGetValue(color, out colorExn))
            {
                switch (colorExn)
                {
                    case 0: Red.SetActive(true); break;
                    case 1: Yellow.SetActive(true); break;
                    case 2: Green.SetActive(true); break;
                    case 3: Blue.SetActive(true); break;
                    case 4: Pink.SetActive(true); break;
                    case 5: Black.SetActive(true); break;
                    case 6: White.SetActive(true); break;
                }
            }
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
