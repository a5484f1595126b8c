/*
 * Opens and closes a pop-up through a static instance by replaying its DOTweenAnimation from the
 * start or playing it backwards.
 */
using UnityEngine;
using DG.Tweening;

public class FBLoginPopUp : MonoBehaviour
{
    public static FBLoginPopUp INSTANCE;

    void Awake() => INSTANCE = this;

    public void Show()
    {
        gameObject.GetComponent<DOTweenAnimation>().DORestart();
    }

    public void Hide()
    {
        gameObject.GetComponent<DOTweenAnimation>().DOPlayBackwards();
    }
}
