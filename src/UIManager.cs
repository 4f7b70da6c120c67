/*
 * Holds the sun counter label, found under child path sun/SunNumber in Start, and writes sun
 * totals into it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    
    public Text SunNumber;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SunNumber = transform.Find("sun/SunNumber").GetComponent<Text>();
    }
    //UI的更新方法
    public void UpdateSunNumber(int num)
    {
        SunNumber.text = num.ToString();
    }
}
