/*
 * Shows a garage car: on enable it restores the body color and the selected color index saved for
 * this car, then fills the price label and the stat display.
 */
using UnityEngine;

public class GarageCar : MonoBehaviour {
    public string CAR_ID;
    public Material std_body;

    [Header("Car Values")]
    public int engine;
    public int drift;
    public int control;

    [Header("Gui Elements")]
    public UILabel dpLabel;
    public carInfo _carInfo;

    [Header("Default color")]
    public int colorIndex;
    public Color32 defaultColor;


    /// <summary>
    /// Saves each channel and the color index under the car ID plus "R", "G", "B" and "XLC"; alpha
    /// is not stored.
    /// </summary>
    public void SetCarColor(Color32 car_color,int index)
    {
        std_body.SetColor("_Color", car_color);

        PlayerPrefs.SetInt(CAR_ID + "R", car_color.r);
        PlayerPrefs.SetInt(CAR_ID + "G", car_color.g);
        PlayerPrefs.SetInt(CAR_ID + "B", car_color.b);
        PlayerPrefs.SetInt(CAR_ID+"XLC",index);
    }

    private void OnEnable()
    {
        // Unsaved values fall back to the inspector defaults.
        int activeIndex = PlayerPrefs.GetInt(CAR_ID + "XLC", colorIndex);
        GameObject.Find("colors").GetComponent<colorCubeParent>().setPosition(activeIndex);

        Color32 _color = new Color32(0, 0, 0, 0);
        // Car Render Color
        _color.r = (byte)PlayerPrefs.GetInt(CAR_ID + "R", defaultColor.r);
        _color.g = (byte)PlayerPrefs.GetInt(CAR_ID + "G", defaultColor.g);
        _color.b = (byte)PlayerPrefs.GetInt(CAR_ID + "B", defaultColor.b);
        // Alpha is always set to 255, whatever was chosen.
        _color.a = 255;
        std_body.SetColor("_Color", _color);



        // Gui objects variebles 
        dpLabel.text = prcstt.getCarPrice(CAR_ID);
        // Stats are padded to two digits, so 7 shows as "07".
        _carInfo.setInfo(drift.ToString("00"), engine.ToString("00"), control.ToString("00"));
    }
}
