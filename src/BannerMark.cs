/*
 * Lights the On indicator only while the linked ScrollSnapSelector3 reports this mark's index as
 * its horizontal index, rechecked every frame.
 */
using UnityEngine;

public class BannerMark : MonoBehaviour
{
    public int index;
    public GameObject On;
    public ScrollSnapSelector3 scrollSnapSelector2;

    public void SetON(bool value)
    {
        On.SetActive(value);
    }

    void Start()
    {

    }

    void Update()
    {
        if (scrollSnapSelector2.GetHorizontalIndex() == index)
        {
            On.SetActive(true);
        }
        else
        {
            On.SetActive(false);
        }
    }
}
