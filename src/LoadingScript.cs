/*
 * Shows a loading panel and fills a progress slider while a scene loads asynchronously. Both
 * overloads hide the objects in closeList, start the load and set a flag. Update then copies the
 * load's progress into the slider each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingScript : MonoBehaviour {

    public UISlider procces;
    public GameObject panel;

    [HeaderAttribute("Close List")]
    public List<GameObject> closeList;

    private AsyncOperation asyc;
    /// <summary>
    /// Stays false until a load starts, so Update never reads progress from a null operation.
    /// </summary>
    private bool en = false;
    
    public void OpenAsycLevel(string level){
        closePanels();
        asyc = Application.LoadLevelAsync(level);
        en = true;
        panel.SetActive(true);
    }

    public void OpenAsycLevel(int level){
        closePanels();
        asyc = Application.LoadLevelAsync(level);
        en = true;
        panel.SetActive(true);
    }


    void Update(){
        if(en){
            procces.value = asyc.progress;
        }
    }
    public void custonSlideOpen(bool state){
        panel.SetActive(state);
    }
    public void customSlide(float val){
        procces.value = val;
    }
    
    private void closePanels(){
        for(int i=0;i!=closeList.Count;i++){
            closeList[i].SetActive(false);
        }
    }
}
