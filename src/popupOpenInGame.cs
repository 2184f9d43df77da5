/*
 * Makes the attached button play a click and open the shared popup in main_add mode, whose confirm
 * shows an ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class popupOpenInGame : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener((() =>
        {
            SoundController.Instance.Play("click");
            popupInitText.Instance.Init(popupType.main_add);
        }));
    }

    // Update is called once per frame
    void Update()
    {
    }
}
