/*
 * Opens and closes this pop-up through a static instance, restarting its DOTweenAnimation for Show
 * and reversing it for Hide.
 */
using UnityEngine;
using DG.Tweening;

public class FBLoginPublishPopUp : MonoBehaviour
{
    public static FBLoginPublishPopUp INSTANCE;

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
