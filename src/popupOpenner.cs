/*
 * Toggles a target popup object on each click of the attached button. It uses the object's own
 * active flag as the current state, so it ignores whether the object's parents are active.
 */
using UnityEngine;
using UnityEngine.UI;

public class popupOpenner : MonoBehaviour
{
    private bool status
    {
        get
        {
            return ObjPOPUP.activeSelf;
        }
        set
        {
            ObjPOPUP.SetActive(value);
        }
    }
    public GameObject ObjPOPUP;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener((() =>
        {
            status = !status;
        }));
        
        
    }
}
