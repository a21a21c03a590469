/*
 * Fills a UI bar image from empty to full over a countdown started with StartTimer. A coroutine
 * subtracts frame time each frame and sets fillAmount to the elapsed fraction. The bar must be
 * given through SetMovingImage before the timer starts, and StopTimer hides the bar and halts the
 * coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DropOpenTimer : MonoBehaviour {

    [Header("Bars images")]
    private Image movingBarImage;
    
    private float                  fullTime;
    private float                  currentTime;

    private IEnumerator            timerCoroutine;
    
    public void StartTimer(float startTime) {
        fullTime     = startTime;
        currentTime  = fullTime;
        EnableBar(true);
        timerCoroutine = StartTimer();
        StartCoroutine(timerCoroutine);
    }
    
    public void StopTimer() {
        EnableBar(false);
        StopCoroutine(timerCoroutine);
        timerCoroutine = null;
    }
    
    public void SetMovingImage(Image img) {
        movingBarImage = img;
    }
    


    private IEnumerator StartTimer() {
        // The loop runs one frame past zero, so currentTime ends slightly negative.
        while (currentTime >= 0) {
            currentTime -= Time.deltaTime;
            UpdateBarValue();
            yield return null;
        }
    }
    
    private void EnableBar(bool isEnabled) {
        movingBarImage.gameObject.SetActive(isEnabled);
        
        if(isEnabled) {
            movingBarImage.fillAmount = 0;
        }
    }

    private void UpdateBarValue() {
        // For example, a 4-second timer with 1 second left gives a fill of 1 - 1/4 = 0.75.
        movingBarImage.fillAmount = 1 - currentTime / fullTime;
    }
}
