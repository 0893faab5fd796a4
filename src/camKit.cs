/*
 * Links the camera controls to a SmoothFollow camera and an outside camera object. Zoom and Angle
 * keep their value and pass it on as the follow distance and height. setTarget hands the target's
 * transform to the follow camera. The camSettingPanel selection, subscribed only while enabled,
 * picks which camera shows and whether smart camera is allowed.
 */
using UnityEngine;

public class camKit : MonoBehaviour {
    public GameObject outCam;
    public SmoothFollow mainCam;
    private float zoom = 0;
    private float angle = 0;
    public bool EnSmartCam = false;

    GameObject _target;



    public float Zoom
    {
        get
        {
            return zoom;
        }
        set
        {
            zoom = value;
            mainCam.distance = zoom;
        }
    }

    public float Angle
    {
        get
        {
            return angle;
        }
        set
        {
            angle = value;
            mainCam.height = angle;
        }
    }

    public void setTarget(GameObject _trgt)
    {
        _target = _trgt;
        mainCam._SetTarget(_target.transform);
    }

    public void OnFinish()
    {

    }

    public void SetSmartCam(bool onoff)
    {
        if (EnSmartCam)
            mainCam.SetSmartCam(onoff);
    }

    public void OnInCarCamera()
    {
        outCam.SetActive(false);
    }
    void OnDisable()
    {
        camSettingPanel._changeCamSelect -= CamSettingPanel__changeCamSelect;
    }

    /// <summary>
    /// 0 hides the outside camera, 1 shows it without smart camera, and 2 shows it with smart
    /// camera. Any other number changes nothing.
    /// </summary>
    void CamSettingPanel__changeCamSelect(int camno)
    {
        if (camno == 0)
            outCam.SetActive(false);
        else if (camno == 1)
        {
            outCam.SetActive(true);
            EnSmartCam = false;
        }
        else if (camno == 2)
        {
            outCam.SetActive(true);
            EnSmartCam = true;
        }
    }

    void OnEnable()
    {
        camSettingPanel._changeCamSelect += CamSettingPanel__changeCamSelect;
    }
}
