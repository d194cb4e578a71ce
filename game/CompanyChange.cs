/*
 * Pages through a set of panels one at a time. Next and Previous hide the current panel, move id
 * by one within 0..max, and show the new one.
 */
using UnityEngine;

public class CompanyChange : MonoBehaviour
{
    public GameObject[] parts;
    public int id;
    public int max;
    // Use this for initialization
    void Start()
    {

    }

    public void Next()
    {
        // With max 2 and id 2, Next does nothing. max must not exceed parts.Length-1.
        if(id+1 <= max)
        {
            parts[id].SetActive(false);
            id = id + 1;
             parts[id].SetActive(true);
        }
    }
    public void Previous()
    {
        if (id -1 >= 0)
        {
            parts[id].SetActive(false);
            id = id - 1;
            parts[id].SetActive(true);
        }
    }
}
