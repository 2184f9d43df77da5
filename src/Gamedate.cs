/*
 * Reads and writes integers in PlayerPrefs through the static inst, which the latest Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Gamedate : MonoBehaviour                          
{
    public static Gamedate inst; 

    void Awake()
    {
        inst = this;        
    }

    public void SetInt(string name, int value)
    {
        PlayerPrefs.SetInt(name, value);
    }

    public int getInt(string name)
    {
        if (PlayerPrefs.HasKey(name))
        {
            return PlayerPrefs.GetInt(name);
        }
        // Missing keys read as 2, not PlayerPrefs' usual 0.
        return 2;
    }
}
