/*
 * Spawns the player's selected car at the spawn point, hands it to the camera kit as its target,
 * and exposes UI actions that switch the smart camera on or off.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    public List<GameObject> carPrefabs;
    public int debugCar;
    public GameObject createPoint;
    private GameObject tempCar;

  
    [Header("Cameras")]
    public camKit CamKit;

	void Start ()
    {
        CamKit = GameObject.Find("CAMKIT").GetComponent<camKit>();

        tempCar = getinstallcar();
        tempCar = Instantiate(tempCar, createPoint.transform.position, createPoint.transform.rotation) as GameObject;
        CamKit.setTarget(tempCar);
    }

    public void onSmartCam()
    {
        CamKit.SetSmartCam(true);
    }

    public void offSmartCam()
    {
        CamKit.SetSmartCam(false);
    }

    /// <summary>
    /// Matches the saved active car ID against prefab names and returns null when none matches, so
    /// the ID must equal the name of a listed prefab.
    /// </summary>
    GameObject getinstallcar()
    {
        string instCarID = MyPrefab.getActiveCar();
        for(int i=0;i != carPrefabs.Count ;i++)
        {
           if(carPrefabs[i].name == instCarID)
            {
                return carPrefabs[i];
            }
        }
      
        return null;
    }
}
